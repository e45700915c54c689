/*
 * Runs the final scene. Putting the car opens its front and starts the monster's anger. Opening
 * the key brings in the angry man, then reveals the children and plays the catch sequence that
 * ends in GameClear. OnOpenKey raises the touch guard, and nothing in this class lowers it.
 * GameClear records progress and shows the complete dialog.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// ゲームシーン20
/// </summary>
public class GameScene20 : GameScene
{
    #region プロパティ

    /// <summary>怪物</summary>
    [SerializeField] private Monster monster;
    /// <summary>男の子</summary>
    [SerializeField] private Image boy;
    /// <summary>女の子</summary>
    [SerializeField] private Image girl;
    /// <summary>激おこ君</summary>
    [SerializeField] private RectTransform angryMan;
    /// <summary>男の子の喜んだ時の画像</summary>
    [SerializeField] private Sprite boyPleasedImage;
    /// <summary>女の子の喜んだ時の画像</summary>
    [SerializeField] private Sprite girlPleasedImage;
    /// <summary>激おこ君の喜んだ時の画像</summary>
    [SerializeField] private Sprite angryManPleasedImage;
    /// <summary>前側が開いた車の画像</summary>
    [SerializeField] private Sprite carFrontOpenImage;
    /// <summary>左右の扉が開いた車の画像</summary>
    [SerializeField] private Sprite carRearOpenImage;
    /// <summary>車</summary>
    [SerializeField] private Image car;
    /// <summary>見つけたテキス</summary>
    [SerializeField] private Text findOutText;
    /// <summary>クリアダイアログ</summary>
    [SerializeField] private GameObject completeDialogBase;

    #endregion

    #region メソッド

    /// <summary>
    /// 車を置いた時のイベント処理
    /// </summary>
    public void OnPutCar()
    {
        car.sprite = carFrontOpenImage;
        monster.gameObject.SetActive(true);
        StartCoroutine(monster.GetAngry());
    }

    /// <summary>
    /// 鍵を開ける時の処理
    /// </summary>
    public void OnOpenKey()
    {
        SingletonMonoBehaviour<FadeManager>.Instance.ShowTouchGurad();
        angryMan.gameObject.SetActive(true);

        UnityEngine.Events.UnityAction onCompleted = () =>
        {
            car.sprite = carRearOpenImage;
            boy.gameObject.SetActive(true);
            girl.gameObject.SetActive(true);

            StartCoroutine(CatchChildren());
        };

        // The car's rear doors open and the children appear only in the callback given to this
        // move.
        StartCoroutine(MoveTarget(angryMan, new Vector2(50, 300), false, onCompleted, 1f, 0.5f));
    }

    /// <summary>
    /// 子供を捕まえた時の演出処理
    /// </summary>
    private System.Collections.IEnumerator CatchChildren()
    {
        SingletonMonoBehaviour<AudioManager>.Instance.FadeOutBgm(1f);
        angryMan.GetComponent<Image>().sprite = angryManPleasedImage;
        findOutText.gameObject.SetActive(true);

        // The angry man's pleased sprite and the text get 0.5 seconds before the children's
        // sprites change.
        yield return new WaitForSeconds(0.5f);
        boy.GetComponent<Image>().sprite = boyPleasedImage;
        girl.GetComponent<Image>().sprite = girlPleasedImage;

        yield return new WaitForSeconds(1f);

        // Waits until the faded BGM has stopped before starting the main BGM again.
        yield return new WaitWhile(() =>{ return SingletonMonoBehaviour<AudioManager>.Instance.IsPlayingBgm;});

        SingletonMonoBehaviour<AudioManager>.Instance.PlayBgm(AudioData.AudioName.BgmMain, true, null);
        yield return new WaitForSeconds(0.5f);

        GameClear();
    }

    #region private

    /// <summary>
    /// ゲームクリア
    /// </summary>
    private void GameClear()
    {
        SingletonMonoBehaviour<AudioManager>.Instance.PlaySe(AudioData.AudioName.SeWin);
        // 今日のクリア数の更新
        AppData.TodaysClearCount++;
        // Unlocks the next stage; for example, StageNumber 7 sets MaxStageNumber to 8. The value
        // is assigned rather than raised, so it always follows the current stage.
        AppData.MaxStageNumber = AppData.StageNumber + 1;

        // コンプリートダイアログを表示
        GameObject completeDialog = Instantiate(completeDialogBase);
        // The prefab reference is cleared after copying, so this method can show the dialog only
        // once per scene instance.
        completeDialogBase = null;
        GameResultDialog completeDialogComp = completeDialog.GetComponent<GameResultDialog>();
        SingletonMonoBehaviour<FadeManager>.Instance.FadeInAnimationDialog(completeDialog);
        // The dialog copy is handed to FadeManager for its fade-in, and its own parts are faded
        // with 0.5 as the argument.
        completeDialogComp.FadeInParts(0.5f);
    }

    #endregion

    #endregion
}
