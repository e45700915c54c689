using UnityEngine;

[System.Serializable]
public class SaveData
{
	/// <summary> 最後に進めたstage </summary>
	public int maxStageNumber = 1;

	/// <summary> サウンドフラグ </summary>
	public bool isSoundOn = true;

	/// <summary> 最初のプレイ時にデモが流れるときtrueにする </summary>
	public bool didShowFirstHowto;

	/// <summary> 最後のイベントを見たかどうか </summary>
	public bool didWatchLastEvent;
}
