using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.Events;
using System.Collections;

/// <summary>
/// InitAudioPlayer must run before any other member, because audioSource is set only there.
/// </summary>
[RequireComponent(typeof(AudioSource))]
public class AudioPlayer : MonoBehaviour
{
	private AudioSource audioSource;
	private IEnumerator waitForFinishPlayCoroutine;
	// フェードアウト開始時の音量（フェード中のみ値を持つ）
	private float? fadeOutStartVolume;

	public UnityAction OnFinishedPlayEvent { get; set; }

	/// <summary>
	/// 再生しているかどうか
	/// </summary>
	public bool IsPlaying { get; set; }

	/// <summary>
	/// ポーズ中かどうか
	/// </summary>
	public bool IsPausing { get; set; }

	/// <summary>
	/// オーディオプレイヤの初期化処理
	/// </summary>
	public void InitAudioPlayer (AudioMixerGroup group)
	{
		audioSource = GetComponent<AudioSource> ();
		SetOutPutAudioMixerGroup(group);

		// 音量の初期化
		Volume = 1f;
	}

	//setting the AudioMixerGroup
	public void SetOutPutAudioMixerGroup (AudioMixerGroup group)
	{
		audioSource.outputAudioMixerGroup = group;
	}

	/// <summary>
	/// AudioSource.Volumeの値を返す
	/// </summary>
	/// <value>The volume.</value>
	public float Volume {
		get{ return audioSource.volume; }
		set{ audioSource.volume = value; }
	}

	/// <summary>
	/// 音声の再生速度を変えることが出来る
	/// </summary>
	/// <value>The pitch.</value>
	public float Pitch {
		get{ return audioSource.pitch; }
		set{ audioSource.pitch = value; }
	}

	/// <summary>
	/// AudioSource.mute切り替え
	/// </summary>
	/// <value><c>true</c> if mute; otherwise, <c>false</c>.</value>
	public bool Mute {
		get{ return audioSource.mute; }
		set{ audioSource.mute = value; }
	}

	/// <summary>
	/// 音楽再生処理メソッド。
	/// </summary>
	public void Play(AudioClip clip, bool isLoop, UnityAction onFinishedPlayEvent)
	{
		// 再生中の場合
		if (IsPlaying) {
			Debug.Log ("再生中");
			return;
		}
		// 再生対象の音楽が登録済みの場合
		if (clip) {
			this.audioSource.loop = isLoop;
			this.audioSource.clip = clip;
			// PlayDelayed(0) starts playback like Play, and the next check waits on this
			// audioSource.
			this.audioSource.PlayDelayed (0f);
			this.IsPlaying = true;

			// 音楽再生終了判定
			if (!isLoop) {
				this.OnFinishedPlayEvent = onFinishedPlayEvent;
				// Looping clips never end on their own, so no watcher is started and IsPlaying
				// stays true until Stop.
				waitForFinishPlayCoroutine = OnFinishedPlayObserver ();

				StartCoroutine (waitForFinishPlayCoroutine);
			}

		} else {
			Debug.Log ("AudioClipが空です");
		}
	}

	/// <summary>
	/// 音楽再生準備処理メソッド。
	/// </summary>
	public void PreparePlay (AudioClip clip, bool isLoop, UnityAction onFinishedPlayEvent)
	{
		// 再生中の場合
		if (IsPlaying) {
			Debug.Log ("再生中");
			return;
		}
		// 再生対象の音楽が登録済みの場合
		if (clip) {
			this.audioSource.loop = isLoop;
			this.audioSource.clip = clip;
			// Stores the callback now so PlayPrepared's watcher can fire it later.
			this.OnFinishedPlayEvent = onFinishedPlayEvent;
		} else {
			Debug.Log ("AudioClipが空です");
		}
	}

	/// <summary>
	/// PreparePlay()で準備した音楽再生処理
	/// </summary>
	public void PlayPrepared ()
	{
		this.audioSource.PlayDelayed (0f);
		this.IsPlaying = true;

		// 音楽再生終了判定
		if (!this.audioSource.loop) {
			waitForFinishPlayCoroutine = OnFinishedPlayObserver ();

			StartCoroutine (waitForFinishPlayCoroutine);
		}
	}
	/// <summary>
	/// PreparePlay()で準備した音楽再生処理（時間指定）
	/// </summary>
	public void PlayScheduledPrepared (double time)
	{
		// Until the scheduled time audioSource.isPlaying is already true, so the watcher keeps
		// waiting instead of ending early.
		this.audioSource.PlayScheduled (time);
		this.IsPlaying = true;

		// 音楽再生終了判定
		if (!this.audioSource.loop) {
			waitForFinishPlayCoroutine = OnFinishedPlayObserver ();

			StartCoroutine (waitForFinishPlayCoroutine);
		}
	}

	/// <summary>
	/// 一時停止
	/// </summary>
	public void Pause ()
	{
		this.IsPausing = true;
		this.audioSource.Pause ();
	}

	/// <summary>
	/// 再開
	/// </summary>
	public void UnPause ()
	{
		this.audioSource.UnPause ();
		this.IsPausing = false;
	}

	/// <summary>
	/// BGM/SEの再生監視
	/// </summary>
	private IEnumerator OnFinishedPlayObserver ()
	{
		// Looping while paused keeps a paused clip from counting as finished; this is why
		// UnPauseBgm only unpauses a paused player.
		while (audioSource.isPlaying || IsPausing) {
			yield return new WaitForFixedUpdate ();
		}

		// 再生終了イベントの呼び出し
		if (this.OnFinishedPlayEvent != null) {
			// 終了イベント設定時
			this.OnFinishedPlayEvent ();
			// Cleared after the call so the callback runs once per play.
			this.OnFinishedPlayEvent = null;
		}

		// 再生中フラグＯＦＦ
		this.IsPlaying = false;
	}
		
	/// <summary>
	/// サウンドを１回再生する
	/// </summary>
	public void PlayOneShot (AudioClip clip)
	{
		if (clip) {
			audioSource.PlayOneShot (clip);
		} else {
			Debug.Log ("AudioClipが空です");
		}
	}

	/// <summary>
	/// Oneshotサウンドを１回のみ無音再生する（Start時ラグ対策）
	/// 開始直後に同じSEを再生したいが、発音まで若干ラグがある為、サウンドを一度無音再生する。
	/// </summary>
	public void PlayOneShotWarmUp (AudioClip clip)
	{
		if (clip) {
			// The source's volume applies to a one-shot for as long as it plays, so the warm-up is
			// kept silent by its own volume scale of 0.
			this.audioSource.PlayOneShot (clip, 0f);
		} else {
			Debug.Log ("AudioClipが空です");
		}
	}

	/// <summary>
	/// ボリュームを徐々に減らしてから停止する
	/// </summary>
	/// <param name="fadeTime">フェードにかかる時間</param>
	public IEnumerator FadeOut (float fadeTime)
	{
		if (IsPlaying && audioSource.volume > 0) {
			float startTime = Time.time;
			float currentTime = 0;
			float startVolume = audioSource.volume;
			fadeOutStartVolume = startVolume;
			while (true) {
				// Stop ends the fade, so a track played after it keeps its volume.
				if (fadeOutStartVolume == null) {
					yield break;
				}
				// Progress from 0 to 1; with fadeTime 2 at 1 second in, the volume is half the
				// start value.
				currentTime = (Time.time - startTime) / fadeTime;
				//現在の音量　＝　（起動時の音量）から０まで経過時間の割合で補間
				audioSource.volume = Mathf.Lerp (startVolume, 0, currentTime);
				if (currentTime >= 1) {
					Stop ();
					// Volume is restored after Stop so the next track starts at its normal level.
					audioSource.volume = startVolume;
					// フェード完了で終了
					yield break;
				}
				yield return null;
			}
		}
	}

	/// <summary>
	/// 再生停止
	/// </summary>
	public void Stop ()
	{
		// 実行中のCoroutine停止
		if (waitForFinishPlayCoroutine != null) {
			this.StopCoroutine (waitForFinishPlayCoroutine);
			this.waitForFinishPlayCoroutine = null;
		}

		// フェード中なら開始時の音量に戻す
		if (fadeOutStartVolume != null) {
			audioSource.volume = fadeOutStartVolume.Value;
			fadeOutStartVolume = null;
		}

		audioSource.Stop ();
		IsPlaying = false;
		IsPausing = false;
	}
}
