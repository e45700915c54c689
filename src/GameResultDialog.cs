/*
 * Result dialog shown after a stage: the caller sets character sprites for a clear or a loss, then
 * FadeInParts writes the localized stage label and fades all listed CanvasGroups from 0 to 1
 * before lifting FadeManager's touch guard. Its navigation buttons fetch SceneBase from the main
 * camera and start a scene change whose callback closes the dialog through DialogBase, and
 * CloseDialog adds a sound and a background color reset around removal.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

/// <summary> 結果ダイアログ </summary>
public class GameResultDialog : DialogBase {

	[SerializeField] private Text stageNumberText;
	[SerializeField] private Image playerImage;
	[SerializeField] private Image demonImage;
	[SerializeField] private Sprite manWinSprite;
	[SerializeField] private Sprite manLoseSprite;
	[SerializeField] private Sprite womanWinSprite;
	[SerializeField] private Sprite womanLoseSprite;
	[SerializeField] private List<CanvasGroup> partsList;

	/// <summary>
	/// For man, the player image gets the man-lose sprite and the demon image the woman-win sprite;
	/// for woman the two sexes swap.
	/// </summary>
	public void SetClearImage (Player.PlayerKind playerKind)
	{
		if (playerKind == Player.PlayerKind.man) {
			playerImage.sprite = manLoseSprite;
			demonImage.sprite = womanWinSprite;
		} else {
			playerImage.sprite = womanLoseSprite;
			demonImage.sprite = manWinSprite;
		}
	}

	/// <summary>
	/// Only the demon image changes here; playerImage keeps the sprite it already had.
	/// </summary>
	public void SetLoseImage (Player.PlayerKind demonKind)
	{
		if (demonKind == Player.PlayerKind.man) {
			demonImage.sprite = manLoseSprite;
		} else {
			demonImage.sprite = womanLoseSprite;
		}
	}

	/// <summary> ステージ番号テキストを変更 </summary>
	private void SetStageNumberText()
	{
		if (AppData.IsJapanese) {
			stageNumberText.text = AppData.StageNumber + "かいめ";
		} else {
			stageNumberText.text = "Day" + AppData.StageNumber;
		}
	}

	/// <summary> パーツをフェードインさせる </summary>
	public void FadeInParts(float delayTime)
	{
		SetStageNumberText ();
		StartCoroutine (FadeInPartsAnimation (delayTime));
	}

	/// <summary> パーツをフェードインさせるアニメーション </summary>
	private IEnumerator FadeInPartsAnimation(float delayTime)
	{
		yield return new WaitForSeconds (delayTime);

		float alpha = 0.0f;
		// Alpha rises by 3 per second, so the fade lasts about a third of a second; at 60 fps each
		// frame adds about 0.05, reaching 1 in 20 frames.
		while (alpha < 1.0f) {
			alpha += 3.0f * Time.deltaTime;
			// Clamping to exactly 1.0 both ends the loop and lets the equality check below make
			// the parts interactable on the final frame.
			if (alpha >= 1.0f) {
				alpha = 1.0f;
			}

			foreach (CanvasGroup canvasGroup in partsList) {
				canvasGroup.alpha = alpha;
				if (alpha == 1.0f)
				{
					canvasGroup.interactable = true;
				}
			}

			yield return null;
		}

		// The touch guard is lifted only after the fade completes.
		FadeManager.Instance.RemoveTouchGurd();
	}

	/// <summary> トップボタンをタップ </summary>
	public void OnClickTopButton()
	{
		 SceneBase sceneBase = Camera.main.GetComponent<SceneBase>();
		 sceneBase.ChangeTitileScene(() => { OnTouchCloseButton(); });
	}

	/// <summary> リプレイボタンをタップ </summary>
	public void OnClikcReplayButton()
	{
		 SceneBase sceneBase = Camera.main.GetComponent<SceneBase>();
		sceneBase.ChangeGameScene(() => { OnTouchCloseButton(); });
	}

	/// <summary> 次の日ボタンをタップ </summary>
	public void OnClickNextButton()
	{
		// Incremented before the scene change so the next scene reads the new stage number.
		++AppData.StageNumber;
		
		 SceneBase sceneBase = Camera.main.GetComponent<SceneBase>();
		sceneBase.ChangeGameBeforeScene(() => { OnTouchCloseButton(); });
	}

	/// <summary> ステージボタンをタップ </summary>
	public void OnClickStageButton()
	{
		 SceneBase sceneBase = Camera.main.GetComponent<SceneBase>();
		sceneBase.ChangeStageSelectScene(() => { OnTouchCloseButton(); });
	}

	/// <summary> エンディングボタンをタップ </summary>
	public void OnClickEndingButton()
	{
		 SceneBase sceneBase = Camera.main.GetComponent<SceneBase>();
		sceneBase.ChangeScene("EndingScene", () => { OnTouchCloseButton(); });
	}

	/// <summary> ダイアログを閉じる </summary>
	protected override void CloseDialog()
	{
		AudioManager.Instance.PlaySe (AudioData.AudioName.SeButton);
		base.CloseDialog ();
		FadeManager.Instance.ResetDialogBackGroundColor();
	}
}
