/*
 * Dialog that shows a caller-supplied message naming the command to enter; SetMessage replaces the
 * whole text.
 */
using UnityEngine;
using UnityEngine.UI;

public class KeyCommandDialog : DialogBase {

    //どのコマンドを入力すれば良いか表示するメッセージ
    [SerializeField]
    Text message;

    /// <summary>
    /// 表示するメッセージを設定します。
    /// </summary>
    /// <param name="text">設定するメッセージ</param>
    public void SetMessage(string text)
    {
        message.text = text;
    }
}
