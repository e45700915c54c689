/*
 * Base for scene controllers that wraps scene loading and music choice. Every Change method ends
 * in ChangeScene, which loads through the shared SceneManager with a 0.2 fade and an optional
 * callback. Game scenes are named by a prefix plus the stage number, and stage 20 gets its own
 * pre-stage scene. UpdateBGM switches between two tracks once every seven clears.
 */
using UnityEngine;
using UnityEngine.Events;

public class SceneBase : MonoBehaviour
{
    private readonly string GameSceneNamePrefix = "GameScene";
    private readonly int MaxBgmReplayCount = 7;

    public void ChangeGameScene()
    {
        ChangeGameScene(null);
    }

    public void ChangeTitileScene()
    {
        ChangeTitileScene(null);
    }

    public void ChangeStageSelectScene()
    {
        ChangeStageSelectScene(null);
    }

    public void ChangeGameBeforeScene()
    {
        ChangeGameBeforeScene(null);
    }

    public void ChangeScene(string sceneName)
    {
        ChangeScene(sceneName, null);
    }

    public void ChangeGameScene(UnityAction onFinishedFadeIn)
    {
        // For example, stage 5 loads the scene named GameScene5.
        ChangeScene(GameSceneNamePrefix + AppData.StageNumber, onFinishedFadeIn);
    }

    public void ChangeTitileScene(UnityAction onFinishedFadeIn)
    {
        ChangeScene("TitleScene", onFinishedFadeIn);
    }

    public void ChangeStageSelectScene(UnityAction onFinishedFadeIn)
    {
        ChangeScene("StageSelectScene", onFinishedFadeIn);
    }

    public void ChangeGameBeforeScene(UnityAction onFinishedFadeIn)
    {
        if (AppData.StageNumber != 20)
        {
            ChangeScene("GameBeforeScene", onFinishedFadeIn);
        }
        else
        {
            ChangeScene("LastGameBeforeScene", onFinishedFadeIn);
        }
    }

    public void ChangeScene(string sceneName, UnityAction onFinishedFadeIn)
    {
        CalnoTra.SceneManager.Instance.LoadSceneWithFade(sceneName, onFinishedFadeIn, 0.2f);
    }

    public void UpdateBGM()
    {
        // With 7 this fires at counts 6, 13, 20 and so on, and bumps the count to 7, 14, 21, so
        // the track changes once per block of seven. The else branch restarts the normal track
        // after the final-stage music.
        if (AppData.TodaysClearCount % MaxBgmReplayCount == MaxBgmReplayCount - 1)
        {
            AppData.TodaysClearCount++;
            PlayBgm();
        }
        else if (AppData.CurrentAudioName == AudioData.AudioName.BgmHiphop)
        {
            PlayBgm();
        }
    }

    private void PlayBgm()
    {
        AudioManager.Instance.StopBgm();
        // Even blocks of seven play the main track and odd blocks the sub track; count 7 is block
        // 1, so it gets the sub track.
        AppData.CurrentAudioName = (AppData.TodaysClearCount / MaxBgmReplayCount % 2 == 0)
            ? AudioData.AudioName.BgmMain
            : AudioData.AudioName.BgmSub;
        AudioManager.Instance.PlayBgm(AppData.CurrentAudioName, true);
    }
}
