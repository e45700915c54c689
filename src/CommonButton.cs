/*
 * Drives one inspector-configured button: Awake wires the Button's click to OnClickButton, which
 * switches on buttonType to open a store or web page, show the leaderboard, or post a share
 * message to Line or Twitter through NativePlugins. Only the leaderboard case plays the button
 * sound here; None or any unmapped value logs an error.
 */
using UnityEngine;
using UnityEngine.UI;

public class CommonButton : MonoBehaviour
{
	public enum ButtonType
	{
		None,					//なし

		FantasticSteps,			//ファンタスティックステップス
		FantasticStepsAR,		//ファンタスティックステップス AR

		LuluLolo,				//ルルルロロ

		HideAndSeek, 			//隠れんぼ

		DpadFighters,			//Dパッドファイターズ

		UnityChan,				//ワンダーマイズのUnity-Chan

		UnisonApps,				//開発者のアプリ一覧

		UnisonHp,				//開発者のHP

		iOSGameCenter, 			//iOSゲームセンター

		Line,                   //Lineで送る

		Twitter, 				//Twitterで送る
    }

	/// <summary>
	/// Set per button in the inspector; left at None, every click lands in the error branch.
	/// </summary>
	[SerializeField] private ButtonType buttonType;



	//--------------------------------------------------------------------------------
	/// <summary> 初期化 </summary>
	private void Awake()
	{
		Button button = GetComponent<Button>();
		// Without a Button nothing is wired, though the public OnClickButton can still be invoked
		// directly.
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
		switch (buttonType)
		{
			case ButtonType.FantasticSteps:		OnClickFantasticSteps();	break;
			case ButtonType.FantasticStepsAR:	OnClickFantastisStepsAR();	break;
			case ButtonType.LuluLolo:			OnClickLuluLolo();			break;
			case ButtonType.HideAndSeek:		OnClickHideAndSeek();		break;
			case ButtonType.DpadFighters:		OnClickDpadFighters();		break;
			case ButtonType.UnityChan:			OnClickUnityChan();			break;
			case ButtonType.UnisonApps:			OnClickUnisonApp();			break;
			case ButtonType.UnisonHp:			OnClickUnisonHp();			break;
			// The only case that sets isSePlay, so the sound plays right after the leaderboard
			// request.
			case ButtonType.iOSGameCenter:		OnClickRankingButton();		isSePlay = true; break;
			case ButtonType.Line:				OnClickLineButton();		break;
			case ButtonType.Twitter:			OnClickTwitter();			break;
			default:							Debug.LogError("共通ボタンタイプエラー"); break;
		}

		if (isSePlay)
		{
			AudioManager.Instance.PlaySe(AudioData.AudioName.SeButton);
		}
	}


	//--------------------
	// ボタンの動作関数
	//--------------------

	private void OnClickFantasticSteps()
	{
		// The itms-apps scheme opens the iOS App Store and the market scheme used below opens the
		// Android store app.
		Application.OpenURL("itms-apps://itunes.apple.com/app/id892151305");
	}

	private void OnClickLuluLolo()
	{
		Application.OpenURL("itms-apps://itunes.apple.com/app/id992049118");
	}

	private void OnClickHideAndSeek()
	{
		string url = "market://details?id=garrovel.pelrinix.HideAndSeek";
		Application.OpenURL(url);
	}

	private void OnClickDpadFighters()
	{
		 string url = "market://details?id=garrovel.pelrinix.DPadFighters";
		Application.OpenURL(url);
	}

	private void OnClickUnityChan()
	{
		string url = "market://details?id=garrovel.pelrinix.UnityChanInWonderMaze";
		Application.OpenURL(url);
	}

	private void OnClickFantastisStepsAR()
	{
		string url = "market://details?id=garrovel.pelrinix.FantasticStepsAR";
		Application.OpenURL(url);
	}

	private void OnClickUnisonApp()
	{
		Application.OpenURL("https://play.google.com/store/apps/developer?id=Example+Studio");
	}

	private void OnClickUnisonHp()
	{
		Application.OpenURL("http://ameblo.jp/example-studio/entry-12022618736.html");
	}

	private void OnClickRankingButton()
	{
		RankingUtility.ShowLeaderboardUI();
	}

	private void OnClickLineButton()
	{
		// Share text is the localized message, a newline, then the store URL from ShareButton; the
		// Twitter case builds the same text.
		NativePlugins.Instance.PostToLineWithText(LocalizedString.Share_Message + "\n" + ShareButton.GetAppStoreUrl());
	}

	private void OnClickTwitter()
	{
		NativePlugins.Instance.PostToTwitterWithText(LocalizedString.Share_Message + "\n" + ShareButton.GetAppStoreUrl());
	}
}
