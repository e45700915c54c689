/*
 * Front end for three AudioPlayer channels (BGM, SE and voice), each routed to its own mixer group
 * in Awake; it turns clip names into AudioClips through AudioData and forwards play, prepare,
 * pause and stop calls. PlayBgm and PlaySe return at once when AppData.IsSoundOn is false, and
 * several play calls also return early while their player is marked busy. One coroutine field
 * tracks the repeating SE loop started by PlayDelaySe, so only one loop runs at a time until
 * StopDelayPlaySe or StopAllSounds ends it.
 */
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.Events;
using System.Collections;

public class AudioManager : SingletonMonoBehaviour<AudioManager>
{
	[SerializeField]
	private AudioData audioData;
	[SerializeField]
	private AudioPlayer bgmPlayer;
	[SerializeField]
	private AudioPlayer sePlayer;
	[SerializeField]
	private AudioPlayer voicePlayer;
	[SerializeField]
	private AudioMixerGroup audioGroupBgm;
	[SerializeField]
	private AudioMixerGroup audioGroupSe;
	[SerializeField]
	private AudioMixerGroup audioGroupVoice;

	/// <summary>
	/// Non-null only while the PlayDelaySe loop runs, so it also serves as the loop-active flag.
	/// </summary>
	private IEnumerator loopAudioCoroutine;
	#region UnityEvent

	protected override void Awake ()
	{
		// Each player is initialised only if assigned in the inspector; InitAudioPlayer fetches
		// its AudioSource, sets its mixer group and resets its volume to 1.
		base.Awake ();
		if (bgmPlayer) {
			bgmPlayer.InitAudioPlayer (audioGroupBgm);
		}
		if (sePlayer) {
			sePlayer.InitAudioPlayer (audioGroupSe);
		}
		if (voicePlayer) {
			voicePlayer.InitAudioPlayer (audioGroupVoice);
		}
	}
	#endregion

	#region プロパティ
	/// <summary>
	/// 再生中かどうかを返す
	/// </summary>
	/// <value><c>true</c> if is playing; otherwise, <c>false</c>.</value>
	public bool IsPlayingBgm {
		// Reads AudioPlayer's own flag, which stays true while paused and, for looping clips,
		// until Stop is called.
		get{ return bgmPlayer.IsPlaying; }
	}

	/// <summary>
	/// SE再生中かどうかを返す
	/// </summary>
	/// <value><c>true</c> if is playing; otherwise, <c>false</c>.</value>
	public bool IsPlayingSe {
		get{ return sePlayer.IsPlaying; }
	}

	/// <summary>
	/// ボイス再生中かどうかを返す
	/// </summary>
	/// <value><c>true</c> if is playing; otherwise, <c>false</c>.</value>
	public bool IsPlayingVoice {
		get{ return voicePlayer.IsPlaying; }
	}

	/// <summary>
	/// BGMのスピードを変更
	/// </summary>
	/// <value>The pitch.</value>
	public float BgmPitch {
		get{ return bgmPlayer.Pitch; }
		set{ bgmPlayer.Pitch = value; }
	}

	/// <summary>
	///BGM・SEのミュート切り替え
	/// </summary>
	/// <value><c>true</c> if is mute; otherwise, <c>false</c>.</value>
	public bool Mute {
		// The getter reports only the BGM player; the setter mutes both BGM and SE and leaves the
		// voice player unchanged.
		get{ return bgmPlayer.Mute; }
		set{ 
			bgmPlayer.Mute = value;
			sePlayer.Mute = value;
		}
	}
	#endregion

	#region 再生処理
	/// <summary>
	/// BGM再生
	/// </summary>
	/// <param name="audioName">再生するBGM</param>
	/// <param name="isLoop">ループ再生の場合はTrue</param>
	/// <param name="onFinishedPlayEvent">再生終了時に、OnFinishedPlayEventにAddListenerした処理が呼ばれる</param>
	public void PlayBgm (AudioData.AudioName audioName, bool isLoop = false, UnityEngine.Events.UnityAction onFinishedPlayEvent = null)
	{
		// With sound off nothing plays and onFinishedPlayEvent is never called.
		if (!AppData.IsSoundOn) {
			return;
		}
		// A second PlayBgm while music plays is ignored, not queued; StopBgm, or a FadeOutBgm that
		// has finished, must come first.
		if (bgmPlayer.IsPlaying) {
			Debug.LogWarning ("BGM再生中です。");
			return;
		}
		bgmPlayer.Play (audioData.GetAudioClip (audioName), isLoop, onFinishedPlayEvent);
	}
	/// <summary>
	/// BGM再生(準備のみ)
	/// </summary>
	/// <param name="audioName">再生するBGM</param>
	/// <param name="isLoop">ループ再生の場合はTrue</param>
	/// <param name="onFinishedPlayEvent">再生終了時に、OnFinishedPlayEventにAddListenerした処理が呼ばれる</param>
    public void PreparePlayBgm(AudioData.AudioName audioName, bool isLoop = false,
        UnityEngine.Events.UnityAction onFinishedPlayEvent = null)
    {

		// Unlike PlayBgm, this does not check AppData.IsSoundOn.
		if (bgmPlayer.IsPlaying) {
			Debug.LogWarning ("BGM再生中です。");
			return;
		}
		bgmPlayer.PreparePlay (audioData.GetAudioClip (audioName), isLoop, onFinishedPlayEvent);

	}

	/// <summary>
	/// PreparePlayで準備したBGM再生
	/// </summary>
	public void PlayPreparedBgm ()
	{
		// Plays whatever clip PreparePlayBgm left on the source; a looping clip starts no finish
		// observer.
		bgmPlayer.PlayPrepared ();
	}

	/// <summary>
	/// PreparePlayで準備したBGM再生（時間指定あり）
	/// </summary>
	public void PlayScheduledPreparedBgm (double time)
	{
		// time is passed to AudioSource.PlayScheduled, which expects an absolute
		// AudioSettings.dspTime value in seconds.
		bgmPlayer.PlayScheduledPrepared (time);
	}

	/// <summary>
	/// BGM一時停止
	/// </summary>
	public void PauseBgm ()
	{
		// The IsPausing check keeps a repeated call from pausing twice; while paused,
		// AudioPlayer's finish observer keeps waiting instead of firing the end action.
		if (bgmPlayer.IsPlaying && !bgmPlayer.IsPausing) {
			bgmPlayer.Pause ();
		}
	}

	/// <summary>
	///BGM再開
	/// </summary>
	public void UnPauseBgm ()
	{
		// 音楽停止中に UnPause すると音楽終了判定ができなくなる
		if (bgmPlayer.IsPausing) {
			bgmPlayer.UnPause ();
		}
	}

	/// <summary>
	/// SE再生
	/// </summary>
	/// <param name="audioName">再生するSE</param>
    public void PlaySe(AudioData.AudioName audioName)
    {
		if (!AppData.IsSoundOn) {
			return;
		}
        // PlayOneShot overlaps any SE already sounding and does not set IsPlaying, so these sounds
        // are not seen by the busy checks in PreparePlaySe and PlayDelaySe.
        sePlayer.PlayOneShot(audioData.GetAudioClip(audioName));
    }

    

	/// <summary>
	/// SE再生(準備のみ)
	/// </summary>
	public void PreparePlaySe(AudioData.AudioName audioName, UnityEngine.Events.UnityAction onFinishedPlayEvent = null)
	{

        // While a prepared SE is still marked playing, the new request and its finish action are
        // dropped without a log.
        if (sePlayer.IsPlaying)
        {
			return;
		}

        sePlayer.PreparePlay(audioData.GetAudioClip(audioName), false, onFinishedPlayEvent);

	}


	/// <summary>
	/// PreparePlayで準備したSE再生
	/// </summary>
	public void PlayPreparedSe ()
	{
		sePlayer.PlayPrepared ();
	}

	/// <summary>
	/// PreparePlayで準備したSE再生（時間指定あり）
	/// </summary>
	public void PlayScheduledPreparedSe (double time)
	{
		sePlayer.PlayScheduledPrepared (time);
	}

	/// <summary>
	/// SE再生(指定間隔ごとにループ）
	/// </summary>
	public void PlayDelaySe (AudioData.AudioName audioName, float delayTime)
	{
		// Also declines while a prepared SE is playing; a second call while the loop runs only
		// logs.
		if (sePlayer.IsPlaying) {
			return;
		}

        if (loopAudioCoroutine == null)
        {
			// The IEnumerator is kept so StopCoroutine can later end this exact loop.
			this.loopAudioCoroutine = PlayDelaySeCoroutine (audioName, delayTime);
			StartCoroutine (this.loopAudioCoroutine);
		} else {
			Debug.Log ("SEループ中です。");
		}
	}

	/// <summary>
	/// SE再生のCoroutine版
	/// </summary>
	private IEnumerator PlayDelaySeCoroutine (AudioData.AudioName audioName, float delayTime)
	{
		// The clip is looked up once. With delayTime 0.5 it restarts every half second of scaled
		// time (WaitForSeconds), overlapping itself if the clip is longer.
		AudioClip clip = audioData.GetAudioClip (audioName);
		while (true) {
			sePlayer.PlayOneShot (clip);
			yield return new WaitForSeconds (delayTime);
		}
	}

	/// <summary>
	/// SE再生（指定間隔ごとにループ）の停止
	/// </summary>
	public void StopDelayPlaySe ()
	{
		// Clearing the field lets PlayDelaySe start a new loop.
		if (this.loopAudioCoroutine != null) {
			StopCoroutine (this.loopAudioCoroutine);
            this.loopAudioCoroutine = null;
		}
	}

	/// <summary>
	/// ボイス再生
	/// </summary>
	/// <param name="audioName">再生するボイス</param>
	public void PlayVoice (AudioData.AudioName audioName)
	{
		// Voice ignores AppData.IsSoundOn, unlike PlayBgm and PlaySe.
		if (voicePlayer.IsPlaying) {
			return;
		}
		voicePlayer.PlayOneShot (audioData.GetAudioClip (audioName));
	}
	#endregion

	#region 停止処理
	/// <summary>
	/// BGMを停止する
	/// </summary>
	public void StopBgm ()
	{
		// AudioPlayer.Stop also ends the finish observer, so the BGM finish action is not called,
		// and it restores the volume if a fade was under way.
		if (bgmPlayer) {
			bgmPlayer.Stop ();
		}
	}

	/// <summary>
	/// CoroutineでフェードしながらBGM停止
	/// </summary>
	/// <param name="fadeTime">フェードにかかる時間</param>
	public void FadeOutBgm (float fadeTime = 1f)
	{
		if (bgmPlayer) {
			// The fade coroutine runs on this manager. It does nothing unless BGM is playing above
			// volume 0, and when it ends it stops the track and restores its starting volume.
			StartCoroutine (bgmPlayer.FadeOut (fadeTime));
		}
	}

	public void StopAllSounds()
	{
		// Only BGM and the SE loop are stopped; voice and one-shot SEs already sounding play on.
		StopBgm ();
		StopDelayPlaySe ();
	}
	#endregion
}
