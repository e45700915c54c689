/*
 * Base for dialogs whose removal and fade-out are handed to FadeManager; a caller can attach a
 * one-shot callback that runs when the close button is touched, before the dialog is removed.
 */
using UnityEngine;
using UnityEngine.Events;

/// <summary> ダイアログベースクラス </summary>
public class DialogBase : MonoBehaviour {

	public UnityAction OnTouchCloseButtonEvent { get; set; }


	//--------------------------------------------------------------------------------
	/// <summary> 閉じるボタンをタッチ </summary>
	public void OnTouchCloseButton()
	{
		// コールバックがあれば実行
		if( OnTouchCloseButtonEvent != null ) {
            OnTouchCloseButtonEvent();
			// 閉じる動作に連動してイベントが削除されているのでここでもイベントを削除しておく
			OnTouchCloseButtonEvent = null;
		}
		CloseDialog();
	}


	//--------------------------------------------------------------------------------
	/// <summary> ダイアログを閉じる </summary>
	protected virtual void CloseDialog()
	{
		RemoveDialog();
	}

	//--------------------------------------------------------------------------------
	/// <summary> ダイアログを削除する </summary>
	protected void RemoveDialog()
	{
		FadeManager.Instance.RemoveDialog();
	}

	//--------------------------------------------------------------------------------
	/// <summary> ダイアログを閉じる </summary>
	/// <param name="onFinished"> 終了時コールバック </param>
	protected void FadeOutDialog(UnityAction onFinished = null)
	{
		FadeManager.Instance.FadeOutDialog(onFinished);
	}

}
