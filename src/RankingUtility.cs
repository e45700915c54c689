/*
 * Wrapper over Unity's Social API: Auth starts local user authentication, ShowLeaderboardUI opens
 * the platform leaderboard, and ReportScore sends a value to one fixed leaderboard ID and discards
 * the success result.
 */
using UnityEngine;


/// <summary> ランキングユーティリティクラス </summary>
public class RankingUtility
{
	static bool hasAuthenticated = false;

	// リーダーボードID
	private const string Leaderboard_ID = "YOUR_LEADERBOARD_ID";

	//--------------------------------------------------------------------------------
	/// <summary> PlayGameServices認証 </summary>
	public static void Auth()
	{
		Social.localUser.Authenticate(ProcessAuthentication);
	}

	private static void ProcessAuthentication(bool success)
	{
		// The flag is set once the callback runs, whatever the success value.
		hasAuthenticated = true;
	}


	//--------------------------------------------------------------------------------
	/// <summary> ランキングUI表示 </summary>
	public static void ShowLeaderboardUI()
	{
		Social.ShowLeaderboardUI();
	}


	//--------------------------------------------------------------------------------
	/// <summary> スコアを送信する </summary>
	public static void ReportScore(long score)
	{
		Social.ReportScore(score, Leaderboard_ID, success => {});
	}
}
