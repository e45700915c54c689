/*
 * Switches the audio mixer between a full-sound snapshot and an SE-only snapshot depending on
 * whether another app is playing audio. The check runs each time the app resumes and whenever
 * UpdateMixerSnapshot is called directly.
 */
using UnityEngine;
using UnityEngine.Audio;
using CalnoTra;

/// <summary>
/// 他アプリの音楽再生状況通知
/// </summary>
public class OtherAudioObserver : MonoBehaviour
{
    /// <summary>
    /// ミキサー
    /// </summary>
    [SerializeField]
    private AudioMixer mixer;
    /// <summary>
    /// BGMあり・SEあり（通常時）
    /// </summary>
    [SerializeField]
    private AudioMixerSnapshot defaultSnapshot;
    /// <summary>
    /// BGMなし・SEあり（他アプリで音楽が再生中の場合）
    /// </summary>
    [SerializeField]
    private AudioMixerSnapshot seOnlySnapshot;

    /// <summary>
    /// アプリケーションのポーズを検知する。
    /// 復帰時にスナップショットを更新する。
    /// </summary>
    /// <param name="pause">True：ポーズ中</param>
    void OnApplicationPause(bool pause)
    {
        if (!pause)
        {
            UpdateMixerSnapshot();
        }

    }

    /// <summary>
    /// スナップショット更新
    /// </summary>
    public void UpdateMixerSnapshot()
    {
        // The weights below pair with this array by index: {1,0} selects defaultSnapshot and {0,1}
        // selects seOnlySnapshot.
        AudioMixerSnapshot[] snapshots = {
            this.defaultSnapshot,
            this.seOnlySnapshot,
        };
        float[] weights;
        if (SingletonMonoBehaviour<NativePlugins>.Instance.IsOtherAudioPlaying())
        {
            // 他アプリで再生中の場合、BGM無しにする。
            weights = new float[]{
                0f,
                1f,
            };
        }
        else
        {
            weights = new float[]{
                1f,
                0f,
            };
        }
        // A transition time of 0 applies the new blend immediately.
        mixer.TransitionToSnapshots(snapshots, weights, 0.0f);
    }
}
