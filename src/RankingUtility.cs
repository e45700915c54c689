using UnityEngine;


/// <summary> ランキングユーティリティクラス </summary>
public class RankingUtility
{
	/// <summary>
	/// Set to true by ProcessAuthentication whatever its success argument is.
	/// </summary>
	static bool hasAuthenticated = false;

	//--------------------------------------------------------------------------------
	/// <summary> PlayGameServices認証 </summary>
	public static void Auth()
	{

	}

	private static void ProcessAuthentication(bool success)
	{
		hasAuthenticated = true;
	}


	//--------------------------------------------------------------------------------
	/// <summary> ランキングUI表示 </summary>
	public static void ShowLeaderboardUI()
	{
		
	}


	//--------------------------------------------------------------------------------
	/// <summary> スコアを送信する </summary>
	public static void ReportScore(long score)
	{

	}
}
