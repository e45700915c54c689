/*
 * Sound toggle: Start shows the sprite for the saved setting, and each click flips
 * AppData.IsSoundOn, which saves at once, then updates the sprite and either restarts the current
 * BGM or stops all sounds through AudioManager.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(Button))]
/// <summary> サウンドボタン </summary>
public class SoundButton : MonoBehaviour
{

	[SerializeField] protected SoundButtonImage images;      // ボタン用画像
	[SerializeField] protected Image image;                  // 表示用イメージ


	/// <summary> 開始 </summary>
	public void Start()
	{
		UpdateImage();
	}


	//--------------------------------------------------------------------------------
	/// <summary> ボタンタップ時のイベント </summary>
	public void OnClick()
	{
		AppData.IsSoundOn = !AppData.IsSoundOn;

		UpdateSoundButton();
	}


	//--------------------------------------------------------------------------------
	/// <summary> サウンドボタン更新 </summary>
	public virtual void UpdateSoundButton()
	{
		if (AppData.IsSoundOn) {
			image.sprite = images.SoundOnImage;
			AudioManager.Instance.PlayBgm(AppData.CurrentAudioName, true);
		} else {
			image.sprite = images.SoundOffImage;
			AudioManager.Instance.StopAllSounds();
		}
	}

	/// <summary>
	/// Changes only the sprite, with no audio call, so Start can show the state without starting or
	/// stopping music.
	/// </summary>
	public void UpdateImage()
	{
		if (AppData.IsSoundOn)
		{
			image.sprite = images.SoundOnImage;
		} else {
			image.sprite = images.SoundOffImage;
		}
	}

}
