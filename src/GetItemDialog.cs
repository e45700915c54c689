/*
 * Dialog that only shows a caller-supplied sprite as the obtained item; closing comes from
 * DialogBase.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

/// <summary> アイテム取得ダイアログ </summary>
public class GetItemDialog : DialogBase {

	[SerializeField] private Image itemImage;

	public void SetItemImage(Sprite sprite)
	{
		itemImage.sprite = sprite;
	}
}
