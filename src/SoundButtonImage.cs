/*
 * Asset, made from the Create menu, holding the on and off sprites a SoundButton shows; code can
 * only read them.
 */
using UnityEngine;

// 画像スクリプタブルオブジェクト
[CreateAssetMenu]
public class SoundButtonImage : ScriptableObject
{

	[SerializeField] private Sprite soundOnImage;                   // サウンドオン画像
	[SerializeField] private Sprite soundOffImage;                  // サウンドオフ画像


	public Sprite SoundOnImage 
	{
		get{return this.soundOnImage;}
	}

	public Sprite SoundOffImage 
	{
		get{return this.soundOffImage;}
	}

}
