/*
 * Holds game-wide state as static properties: session values such as the stage number live only in
 * memory, while progress and settings go through one SaveData object stored as JSON in PlayerPrefs
 * under a single key. LoadGameData should run before the saved properties are read, or they return
 * SaveData defaults; each saved setter writes the whole object back at once.
 */
using UnityEngine;

/// <summary> アプリケーション全体で共通のデータを扱うクラス </summary>
public class AppData {

	//--------------------------------------------------------------------------------
	/// <summary> 今のエリア番号 </summary>
	public static int StageNumber{
		get ;
		set ;
	}

	/// <summary> 初期化済みか </summary>
	public static bool HasInitialized{ get; set; }


	/// <summary> 今日のクリア回数 </summary>
	public static int TodaysClearCount{ get; set; }

	/// <summary> 日本語か </summary>
	public static bool IsJapanese
    {
        get
        {
            return Application.systemLanguage == SystemLanguage.Japanese;
        }
    }

	/// <summary> ヒント表示可能か </summary>
	public static bool CanDisplayHint {
		get;
		set ;
	}

	/// <summary> レビュー表示可能か </summary>
	public static bool CanDisplayReview
	{
		get ;
		set ;
	}

	/// <summary> 保存用データキー </summary>
	private static readonly string saveDataKey = "SaveDataKey";

	/// <summary> プレイ中のBGM名 </summary>
	private static AudioData.AudioName currentAudioName = AudioData.AudioName.BgmSka;
	public static AudioData.AudioName CurrentAudioName
	{
		get{ return currentAudioName; }
		set{ currentAudioName = value; }
	}

	/// <summary> セーブデータ </summary>
	private static SaveData saveData = new SaveData ();
	/// <summary> 最初のプレイ時にデモが流れるときtrueにする </summary>
	public static bool DidShowFirstHowto {
		get { return saveData.didShowFirstHowto; }
		set { saveData.didShowFirstHowto = value; SaveGameData (); } 
	}

	/// <summary> 最後に進めたstage </summary>
	public static int MaxStageNumber {
		get { return saveData.maxStageNumber; }
		set { 
			// Progress only moves forward: a lower or equal stage is ignored, so replaying an
			// earlier stage triggers no save, score report or review flag.
			if (value > saveData.maxStageNumber) {
				saveData.maxStageNumber = value; 
				SaveGameData ();
                RankingUtility.ReportScore (GetAchievementRate ());
				// 50%か100%を満たせばレビュー表示可能にする
				if (value == 11 || value >= 21) {
					CanDisplayReview = true;
				}
			}
		}
	}

    /// <summary> 達成率取得 </summary>
    public static int GetAchievementRate ()
    {
		// Each stage beyond the first is worth 5 points, e.g. MaxStageNumber 1 gives 0, 11 gives
		// 50 and 21 gives 100; this is the value sent to the leaderboard.
		return (MaxStageNumber - 1) * 5;
    }

	public static bool IsSoundOn {
		get { return saveData.isSoundOn; }
		set { saveData.isSoundOn = value; SaveGameData (); } 
	}

	public static bool DidWatchLastEvent {
		get { return saveData.didWatchLastEvent; }
		set { saveData.didWatchLastEvent = value; SaveGameData (); } 
	}


	/// <summary> セーブデータ読み込み </summary>
	public static void LoadGameData ()
	{
		// Without a stored key, a fresh SaveData starts at maxStageNumber 1 with sound on.
		if (PlayerPrefs.HasKey (saveDataKey)) {
			saveData = JsonUtility.FromJson<SaveData> (PlayerPrefs.GetString (saveDataKey));
		} else {
			saveData = new SaveData ();
		}
	}

	/// <summary> セーブデータ保存 </summary>
	private static void SaveGameData ()
	{
		PlayerPrefs.SetString (saveDataKey, JsonUtility.ToJson(saveData));
		PlayerPrefs.Save ();
	}


	/// <summary> 今の鬼の種類を返す </summary>
	public static Player.PlayerKind GetDemonKind()
	{
		// Odd stages (1, 3, ...) give man and even stages give woman.
		if (StageNumber % 2 == 1) {
			return Player.PlayerKind.man;
		} else {
			return Player.PlayerKind.woman;
		}
	}
}
