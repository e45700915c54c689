/*
 * Ending screen: starting lifts the touch guard, and the title button fades the BGM out over one
 * second, then loads TitleScene behind a fade.
 */
using UnityEngine;

public class EndingScene : SceneBase
{
    private void Start()
    {
        SingletonMonoBehaviour<FadeManager>.Instance.RemoveTouchGurd();
    }

    // タイトルに戻る処理
    public void OnClickTitleButton()
    {
        // BGMをフェードアウト
        SingletonMonoBehaviour<AudioManager>.Instance.FadeOutBgm(1f);

        // TitleSceneをロード
        SingletonMonoBehaviour<CalnoTra.SceneManager>.Instance.LoadSceneWithFadeWaitMusicFadeOut("TitleScene", null, 0.2f);
    }
}
