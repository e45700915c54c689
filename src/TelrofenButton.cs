/*
 * Awake hooks the attached Button to OnClickButton, which opens a fixed sticker shop web page; if
 * the object has no Button, nothing is wired.
 */
using UnityEngine;
using UnityEngine.UI;

public class TelrofenButton : MonoBehaviour
{
	/// <summary> 初期化 </summary>
	private void Awake()
	{
		Button button = GetComponent<Button>();
		if (button)
		{
			button.onClick.AddListener(OnClickButton);
		}
	}


	//--------------------------------------------------------------------------------
	/// <summary> ボタンが押された時の処理 </summary>
	public void OnClickButton()
	{
		bool isSePlay = false;

		if (isSePlay)
		{
			AudioManager.Instance.PlaySe(AudioData.AudioName.SeButton);
		}

		Application.OpenURL("https://line.me/S/shop/sticker/author/6089");
	}

}
