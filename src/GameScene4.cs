/*
 * Runs a key-command puzzle. Start picks four random directions, shows them in a dialog in
 * Japanese or English, and fades the dialog out after it has been on screen for 2 seconds. Each
 * press of a direction button is appended to inputKeyList and echoed in commandText. When the
 * input count matches the command count, the two lists are compared in order; a match presses the
 * player box and a mismatch presses the angry man box. keyNames is filled in Start and read by
 * GetCommandString, and its order must match the enum.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// ゲームシーン4
/// </summary>
public class GameScene4 : GameScene
{
    #region 変数

    /// <summary>
    /// キーの種類
    /// </summary>
    private enum CommandKey
    {
        /// <summary>
        /// Values 0 to 3 index keyNames and are what OnClickJyuujikeyButton receives as keyNumber.
        /// </summary>
        Top,
        Right,
        Bottom,
        Left
    }

    /// <summary>キー名</summary>
    private List<string> keyNames;
    /// <summary>コマンドキーのリスト</summary>
    private List<CommandKey> commandKyeList = new List<CommandKey>();
    /// <summary>入力された方向キー</summary>
    private List<CommandKey> inputKeyList = new List<CommandKey>();
    /// <summary>コマンド入力後の表示テキスト</summary>
    [SerializeField] private Text commandText;
    /// <summary>プレイヤータッチを可能にするタッチ判定</summary>
    [SerializeField] private Box playerBox;
    /// <summary>激おこ君タッチを可能にするタッチ判定</summary>
    [SerializeField] private Box angryManBox;
    /// <summary>コマンドダイアログベース</summary>
    [SerializeField] private GameObject keyCommandDialogBase;

    #endregion


    #region オーバーライド

    /// <summary>
    /// 初期処理
    /// </summary>
    private System.Collections.IEnumerator Start()
    {
        // コマンドキーリスト初期化
        int keyCount = 4;
        for (int i = 0; i < keyCount; i++)
        {
            // Random.Range with ints excludes the upper bound, so each key is 0 to 3 and repeats
            // are allowed.
            int rand = Random.Range(0, System.Enum.GetNames(typeof(CommandKey)).Length);
            commandKyeList.Add((CommandKey)rand);
        }

        // 表示テキスト作成
        GameObject commandDialog = Instantiate(keyCommandDialogBase);
        KeyCommandDialog commandDialogComp = commandDialog.GetComponent<KeyCommandDialog>();
        string message;
        {
            if (AppData.IsJapanese)
            {
                message = "十字キーに\n必殺技コマンドを入力だ！\n必殺コマンドは\n";
                keyNames = new List<string>() { "上", "右", "下", "左" };
            }
            else
            {
                message = "Let's\ninput key command\nthat is\n";
                keyNames = new List<string>() { "Up", "Right", "Down", "Left" };
            }
        }
        foreach (CommandKey key in commandKyeList)
        {
            // Each key adds a line break and its name; because the message already ends with a
            // break, a blank line sits before the first key name.
            message += "\n" + GetCommandString(key);
        }
        commandDialogComp.SetMessage(message);
        SingletonMonoBehaviour<FadeManager>.Instance.AddDialog(commandDialog);
        // ダイアログ背景色をリセットしておく
        Color backgroundColor = SingletonMonoBehaviour<FadeManager>.Instance.fadeInAnimationDialogColor;
        // Forces full opacity on the dialog background colour before the cut-in.
        backgroundColor.a = 1;
        SingletonMonoBehaviour<FadeManager>.Instance.SetDialogBackGroundColor(backgroundColor);
        // ダイアログ表示アニメーション(続けてフェードを動かしていると、バグるのでちょっと間隔置きながら処理する)
        SingletonMonoBehaviour<FadeManager>.Instance.CutInDialog();
        // Polls each frame until the fade ends, then keeps the dialog up for 2 seconds; the
        // fade-out callback restores the background colour.
        while (SingletonMonoBehaviour<FadeManager>.Instance.ShowsFade)
        {
            yield return null;
        }
        // ダイアログ表示終了後の処理
        yield return new WaitForSeconds(2f);
        SingletonMonoBehaviour<FadeManager>.Instance.FadeOutDialog(() => { SingletonMonoBehaviour<FadeManager>.Instance.ResetDialogBackGroundColor(); });
    }

    #endregion

    #region Private

    /// <summary>
    /// 引数のキーに対応した方向キーの文字列を返す
    /// </summary>
    /// <param name="key"></param>
    /// <returns></returns>
    private string GetCommandString(CommandKey key)
    {
        // Any value outside the four cases falls to default and returns an empty string.
        string commandString = string.Empty;
        switch (key)
        {
            case CommandKey.Top:
                commandString = keyNames[0];
                break;

            case CommandKey.Right:
                commandString = keyNames[1];
                break;

            case CommandKey.Bottom:
                commandString = keyNames[2];
                break;

            case CommandKey.Left:
                commandString = keyNames[3];
                break;

            default:
                break;
        }

        return commandString;
    }

    #endregion

    #region Public

    /// <summary>
    /// 十字キーボタンクリック時の処理
    /// </summary>
    /// <param name="keyNumber"></param>
    public void OnClickJyuujikeyButton(int keyNumber)
    {
        // The first press clears the text and later presses add a space first, so pressing 0 then
        // 3 in English shows Up Left.
        if (inputKeyList.Count == 0)
        {
            commandText.text = string.Empty;
        }
        else
        {
            commandText.text += " ";
        }

        // 入力された方向キーを保持する
        inputKeyList.Add((CommandKey)keyNumber);
        commandText.text += GetCommandString((CommandKey)keyNumber);

        // With the fixed length of 4, this runs once, on the fourth press, because inputKeyList is
        // never cleared.
        if (commandKyeList.Count == inputKeyList.Count)
        {
            // 入力されたキーが正解かチェックする
            bool isCollect = true;
            for (int i = 0; i < commandKyeList.Count; i++)
            {
                if (commandKyeList[i] != inputKeyList[i])
                {
                    isCollect = false;
                    break;
                }
            }
            // Both boxes are made touchable before one of them is pressed with a null event.
            playerBox.CanTouch = true;
            angryManBox.CanTouch = true;
            if (isCollect)
            {
                playerBox.OnPointerDown(null);
            }
            else
            {
                angryManBox.OnPointerDown(null);
            }
        }

        // From the sixth press on, every press triggers the angry man box again; the fifth press
        // triggers neither box.
        if (inputKeyList.Count >= 6)
        {
            angryManBox.OnPointerDown(null);
        }
    }

    #endregion
}
