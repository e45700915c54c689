// Ads, sharing, links, review, ranking, screenshots and the Android bridge, through the game's own classes.
using System;
using System.Collections;
using System.IO;
using System.Linq;
using GoogleMobileAds;
using GoogleMobileAds.Api;
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;
using static Builders;
using Java = UnityEngine.AndroidJavaObject;

/// <summary>
/// Each test drives the game through TitleHost and checks what the recorders captured: Java calls,
/// ad objects, opened URLs and social scores.
/// </summary>
public class AdsShareRankingTests : World
{
	/// <summary>
	/// Play Store details prefix; tests append a package id to build the expected store URL.
	/// </summary>
	const string Store = "https://play.google.com/store/apps/details?id=";

	/// <summary>
	/// The recorders are static and outlive a test, so they are cleared here before each one.
	/// </summary>
	public AdsShareRankingTests()
	{
		Java.ClearCalls();
		Java.Answers.Clear();
		Application.LastOpenedURL = null;
	}

	/// <summary>
	/// Sends a pointer click through the event system, so both Button.onClick and the component's
	/// own click handler run.
	/// </summary>
	static void Click(Component c) { ExecuteEvents.Execute(c.gameObject, new PointerEventData(null), ExecuteEvents.pointerClickHandler); }

	/// <summary>
	/// Builds a UI object with an Image and a Button and adds T to it, setting serialized fields
	/// from name/value pairs such as ("buttonType", value).
	/// </summary>
	static T OnButton<T>(params object[] fields) where T : Component { return Add<T>(Ui(typeof(T).Name, null, typeof(Image), typeof(Button)), fields); }

	static string Calls() { return string.Join("\n", Java.Calls); }

	static Java.JavaCall Last(string name) { return Java.Calls.Last(c => c.Name == name); }

	/// <summary>
	/// Finds the one putExtra call whose key ends in the given suffix; Single fails if the extra
	/// was put twice.
	/// </summary>
	static object Extra(string key) { return Java.Calls.Single(c => c.Name == "putExtra" && (string)c.Args[0] == "android.intent.extra." + key).Args[1]; }

	/// <summary>
	/// Counts seButton one-shots across all players, which shows whether a click played the button
	/// sound.
	/// </summary>
	static int SeButtonCount() { return UnityEngine.Object.FindObjectOfType<AudioManager>().GetComponentsInChildren<AudioSource>().Sum(s => s.OneShots.Count(o => o.Key.name == "seButton")); }

	/// <summary>
	/// A 640x1136 phone gets Banner. Both landscape resolutions count as tablets and get
	/// Leaderboard with the tablet unit id.
	/// </summary>
	[Theory]
	[InlineData(640, 1136, false)]
	[InlineData(2560, 1600, true)]
	[InlineData(2048, 1536, true)]
	public void TitleBuildsOnePersistentBannerSizedForTheDevice(int width, int height, bool tablet)
	{
		Screen.width = width;
		Screen.height = height;
		TitleHost.Launch();
		// One step starts the title, and two more let the ad manager create and load its banner.
		Engine.Step();
		Engine.Step(2);
		Assert.Same(AdMobManager.Instance, GameObject.Find("_AdMob_").GetComponent<AdMobManager>());
		// After an unrelated scene loads, the _AdMob_ object is still there, and Single confirms
		// only one banner was ever built.
		UnityEngine.SceneManagement.SceneManager.Register("Empty", () => { });
		UnityEngine.SceneManagement.SceneManager.LoadScene("Empty");
		Assert.NotNull(GameObject.Find("_AdMob_"));
		var banner = Assert.Single(AdStandIn.Banners);
		Assert.Same(tablet ? AdSize.Leaderboard : AdSize.Banner, banner.Size);
		Assert.Equal(tablet ? "YOUR_ANDROID_TABLET_BANNER_AD_UNIT_ID" : "YOUR_ANDROID_BANNER_AD_UNIT_ID", banner.AdUnitId);
		Assert.Equal(AdPosition.Bottom, banner.Position);
		Assert.True(banner.Loaded && banner.Visible);
	}

	[Fact]
	public void BannerHidesShowsAndReturnsToTheBottomOnResume()
	{
		TitleHost.Launch();
		Engine.Step();
		Engine.Step(2);
		var ads = AdMobManager.Instance;
		// ReviveBanner respects a deliberate hide, so the banner stays invisible until ShowBanner.
		ads.HideBanner();
		ads.ReviveBanner();
		Assert.False(AdStandIn.LastBanner.Visible);
		ads.ShowBanner();
		Assert.True(Assert.Single(AdStandIn.Banners).Visible);
		// Resuming from a pause sets the banner's position to Bottom again.
		Engine.ApplicationPause(true);
		Engine.ApplicationPause(false);
		Assert.Equal("SetPosition(Bottom)", AdStandIn.LastBanner.Calls.Last());
		Assert.Empty(Engine.Exceptions);
	}

	[Fact]
	public void FailedBannerIsRebuiltUnlessHiddenOnPurpose()
	{
		// With every load failing, the first banner never becomes visible. Revive destroys it and
		// builds a second one.
		AdStandIn.FailLoads = true;
		TitleHost.Launch();
		Engine.Step();
		Engine.Step(2);
		var first = AdStandIn.LastBanner;
		Assert.False(first.Visible);
		AdMobManager.Instance.ReviveBanner();
		Assert.True(first.Destroyed);
		Assert.Equal(2, AdStandIn.Banners.Count);
		Engine.Step(2);
		// After a deliberate hide, Revive builds nothing, so the count stays at 2. Once loads
		// succeed, ShowBanner builds a third banner that loads and shows.
		AdMobManager.Instance.HideBanner();
		AdMobManager.Instance.ReviveBanner();
		Assert.Equal(2, AdStandIn.Banners.Count);
		AdStandIn.FailLoads = false;
		AdMobManager.Instance.ShowBanner();
		Engine.Step(2);
		Assert.Equal(3, AdStandIn.Banners.Count);
		Assert.True(AdStandIn.LastBanner.Loaded && AdStandIn.LastBanner.Visible);
	}

	[Fact]
	public void InterstitialClosesOnceAfterLoadingTheNextOrFailsAndDropsTheClose()
	{
		TitleHost.Launch();
		Engine.Step();
		Engine.Step(2);
		var ads = AdMobManager.Instance;
		int closes = 0, fails = 0;
		// When the close callback runs, the newest interstitial has only been asked to LoadAd, so
		// the next one is already loading.
		ads.OnCloseInterstitialEvent = () => { closes++; Assert.Equal(new[] { "LoadAd" }, AdStandIn.LastInterstitial.Calls); };
		ads.FailDisplayInterstitialEvent = () => fails++;
		ads.ShowInterstitial();
		var shown = AdStandIn.LastInterstitial;
		Assert.True(shown.Showing);
		shown.CloseByUser();
		Assert.Equal((1, 0, 2), (closes, fails, AdStandIn.Interstitials.Count));
		Assert.True(shown.Destroyed);

		ads.OnCloseInterstitialEvent = () => closes++;
		ads.FailDisplayInterstitialEvent = () => fails++;
		// The replacement hasn't loaded yet, so the show fails. The failure callback runs, another
		// interstitial is built, and the close handler is dropped. The later successful close
		// leaves closes at 1.
		ads.ShowInterstitial();
		Assert.Equal((1, 1, 3), (closes, fails, AdStandIn.Interstitials.Count));
		Engine.Step(2);
		ads.ShowInterstitial();
		AdStandIn.LastInterstitial.CloseByUser();
		Assert.Equal((1, 1), (closes, fails));
	}

	[Fact]
	public void ShareButtonSharesMessageStoreUrlAndIconThroughAnIntent()
	{
		TitleHost.Launch();
		Engine.Step();
		var share = OnButton<ShareButton>();
		Java.ClearCalls();
		Click(share);
		// Sharing completes inside a coroutine, so the test waits up to 1 s for startActivity. The
		// icon is copied from streaming assets to shareimage.png in the temp cache first.
		Assert.True(Engine.RunUntil(() => Java.Calls.Any(c => c.Name == "startActivity"), 1f));
		Assert.Equal(1, SeButtonCount());
		string image = Path.Combine(Application.temporaryCachePath, "shareimage.png");
		Assert.Equal(File.ReadAllBytes(Path.Combine(Application.streamingAssetsPath, "Icon_Share.png")), File.ReadAllBytes(image));
		string message = LocalizedString.Share_Message, url = Store + "garrovel.pelrinix.HideAndSeek";
		// The text extra is the message and the store URL joined by a tab.
		Assert.Equal(message + "\t" + url, Extra("TEXT"));
		Assert.Equal("android.intent.action.SEND", Last("setAction").Args[0]);
		Assert.Equal("image/png", Last("setType").Args[0]);
		Assert.Equal(image, Java.Calls.Single(c => c.ClassName == "java.io.File").Args[0]);
		Assert.Equal("<result of getUriForFile>", ((Java)Extra("STREAM")).JavaClassName);
		Assert.Equal("<result of createChooser>", ((Java)Last("startActivity").Args[0]).JavaClassName);
		string byButton = Calls();
		Java.ClearCalls();
		// Calling Share directly must produce the same Java call sequence as the button.
		NativePlugins.Instance.Share(message, url, image);
		Assert.Equal(byButton, Calls());
		Assert.Empty(Engine.Exceptions);
	}

	[Fact]
	public void LineAndTwitterEscapeTheMessageIntoTheAppSchemeOrOpenTheStore()
	{
		Application.systemLanguage = SystemLanguage.English;
		TitleHost.Launch();
		Engine.Step();
		// This is EscapeURL applied to the message plus a newline and the URL. Spaces become +,
		// the double quote becomes %22, % becomes %25, the newline becomes %0a, and : / ? = become
		// %3a %2f %3f %3d.
		const string escaped = "Funny+Escape+room+game+%22Hide+and+seek%22.+Achievement+rate+0%25%0ahttps%3a%2f%2fplay.google.com%2fstore%2fapps%2fdetails%3fid%3dgarrovel.pelrinix.HideAndSeek";
		Click(OnButton<CommonButton>("buttonType", CommonButton.ButtonType.Line));
		// With no recorded answer, launchAppWithUrlScheme is taken as failing, so each button
		// falls back to opening the app's store page.
		Assert.Equal("line://msg/text/" + escaped, Last("launchAppWithUrlScheme").Args[0]);
		Assert.Equal(Store + "jp.naver.line.android", Application.LastOpenedURL);
		Click(OnButton<CommonButton>("buttonType", CommonButton.ButtonType.Twitter));
		Assert.Equal("twitter://post?message=" + escaped, Last("launchAppWithUrlScheme").Args[0]);
		Assert.Equal(Store + "com.twitter.android", Application.LastOpenedURL);

		Application.LastOpenedURL = null;
		// An answer of 1 counts as launched, so no store page opens.
		Java.Answers["launchAppWithUrlScheme"] = 1;
		NativePlugins.Instance.PostToLineWithText("a");
		Assert.Null(Application.LastOpenedURL);

		NativePlugins.Instance.PostToTwitterWithTextOnUnity("a b");
		Assert.Equal("com.twitter.android", Last("hasInstalledApp").Args[0]);
		Assert.Equal(Store + "com.twitter.android", Application.LastOpenedURL);
		Java.Answers["hasInstalledApp"] = 1;
		NativePlugins.Instance.PostToTwitterWithTextOnUnity("a b");
		Assert.Equal("twitter://post?message=a+b", Application.LastOpenedURL);
		// The language is set back so later tests see Japanese again.
		Application.systemLanguage = SystemLanguage.Japanese;
	}

	[Fact]
	public void EachLinkButtonOpensItsPage()
	{
		TitleHost.Launch();
		Engine.Step();
		Debug.unityLogger.logEnabled = true;
		string errors = "";
		// The None type logs an error and opens nothing.
		Application.LogCallback log = (text, stack, type) => { if (type == LogType.Error) errors += text; };
		Application.logMessageReceived += log;
		try
		{
			Click(OnButton<CommonButton>("buttonType", CommonButton.ButtonType.None));
			Assert.Equal("共通ボタンタイプエラー", errors);
		}
		finally { Application.logMessageReceived -= log; }
		Assert.Null(Application.LastOpenedURL);
		var pages = new (CommonButton.ButtonType, string)[]
		{
			(CommonButton.ButtonType.FantasticSteps, "itms-apps://itunes.apple.com/app/id892151305"),
			(CommonButton.ButtonType.FantasticStepsAR, "market://details?id=garrovel.pelrinix.FantasticStepsAR"),
			(CommonButton.ButtonType.LuluLolo, "itms-apps://itunes.apple.com/app/id992049118"),
			(CommonButton.ButtonType.HideAndSeek, "market://details?id=garrovel.pelrinix.HideAndSeek"),
			(CommonButton.ButtonType.DpadFighters, "market://details?id=garrovel.pelrinix.DPadFighters"),
			(CommonButton.ButtonType.UnityChan, "market://details?id=garrovel.pelrinix.UnityChanInWonderMaze"),
			(CommonButton.ButtonType.UnisonApps, "https://play.google.com/store/apps/developer?id=Example+Studio"),
			(CommonButton.ButtonType.UnisonHp, "http://ameblo.jp/example-studio/entry-12022618736.html"),
		};
		// Each button type opens its own URL. None of these buttons play the button sound.
		foreach (var (type, url) in pages)
		{
			Click(OnButton<CommonButton>("buttonType", type));
			Assert.Equal(url, Application.LastOpenedURL);
		}
		Click(OnButton<TelrofenButton>());
		Assert.Equal("https://line.me/S/shop/sticker/author/6089", Application.LastOpenedURL);
		Assert.Equal(0, SeButtonCount());
	}

	[Fact]
	public void RankingSignsInAtTitleReportsNewBestRatesAndShowsTheBoard()
	{
		TitleHost.Launch();
		Engine.Step();
		// Sign-in happens at title launch.
		Assert.True(Social.localUser.authenticated);
		AppData.MaxStageNumber = 6;
		// Raising the best to stage 6 reports 25. Lowering it to 3 isn't a new best and reports
		// nothing.
		AppData.MaxStageNumber = 3;
		Assert.Equal(new long[] { 25 }, Social.Scores["YOUR_LEADERBOARD_ID"]);
		// The GameCenter button type opens the leaderboard and plays the button sound.
		Click(OnButton<CommonButton>("buttonType", CommonButton.ButtonType.iOSGameCenter));
		Assert.Equal(1, Social.LeaderboardShownCount);
		Assert.Equal(1, SeButtonCount());
	}

	[Fact]
	public void ReviewDialogOkOpensTheReviewPageAndCloses()
	{
		AppData.CanDisplayReview = true;
		TitleHost.Launch();
		Engine.Step();
		// The review dialog appears within 3 s of launch. The 30 steps let its pop-up animation
		// finish before OK is clicked.
		Assert.True(Engine.RunUntil(() => UnityEngine.Object.FindObjectOfType<ReviewDialog>() != null, 3f));
		Engine.Step(30);
		var dialog = UnityEngine.Object.FindObjectOfType<ReviewDialog>();
		Click(dialog.transform.Find("OkButton"));
		Engine.Step();
		// OK opens the store page and closes the dialog, which is destroyed one frame later.
		Assert.Equal("market://details?id=garrovel.pelrinix.FantasticStepsAR", Application.LastOpenedURL);
		Assert.False(FadeManager.Instance.ShowsDialog);
		Assert.True(dialog == null);
	}

	[Fact]
	public void AlertDialogRunsOneHandlerAndComesBackAfterAPause()
	{
		TitleHost.Launch();
		Engine.Step();
		var plugins = NativePlugins.Instance;
		string ran = "";
		void Show() => plugins.ShowAlertDialog("T", "M", "OK", "NG", () => ran += "+", () => ran += "-");
		Show();
		var shown = Last("showAlertDialog");
		// The first argument is the current activity and the last is false; the rest are the
		// strings passed in.
		Assert.Equal(new object[] { "T", "M", "OK", "NG", false }, shown.Args.Skip(1));
		Assert.Equal("<value of currentActivity>", ((Java)shown.Args[0]).JavaClassName);
		// Pausing dismisses the open dialog, and resuming shows it again with the same arguments.
		Engine.ApplicationPause(true);
		Assert.Equal("dismissAlertDialog", Java.Calls.Last().Name);
		Java.ClearCalls();
		Engine.ApplicationPause(false);
		Assert.Equal(shown.Args.Skip(1), Last("showAlertDialog").Args.Skip(1));
		// The Java side reports a button press by sending a message to the plugin object. Positive
		// runs the first handler and Negative the second; cancel runs neither, so ran stays "+-".
		plugins.SendMessage("OnClickDialogButton", "PositiveButton");
		Assert.Equal("+", ran);
		Show();
		plugins.SendMessage("OnClickDialogButton", "NegativeButton");
		Show();
		plugins.SendMessage("OnCancelAlertDialog", "");
		Assert.Equal("+-", ran);
		// Once the dialog has been answered, a later pause and resume make no Java calls.
		Java.ClearCalls();
		Engine.ApplicationPause(true);
		Engine.ApplicationPause(false);
		Assert.Empty(Java.Calls);
	}

	[Fact]
	public void ToastWebViewCacheAndVolumeReachThePlugin()
	{
		TitleHost.Launch();
		Engine.Step();
		var plugins = NativePlugins.Instance;
		plugins.ShowToast("hi", 1);
		Assert.Equal(new object[] { "hi", 1 }, Last("showToast").Args);
		plugins.RemoveWebViewCache();
		// Clearing the WebView cache goes through runOnUiThread first.
		Assert.Equal(new[] { "runOnUiThread", "removeWebViewCache" }, Java.Calls.Skip(Java.Calls.Count - 2).Select(c => c.Name));
		plugins.SetAndroidAudioVolumeViaOnlyUnity(7);
		// The volume goes to setStreamVolume as (3, 7, 0), with 7 being the value passed in.
		Assert.Equal(new object[] { 3, 7, 0 }, Last("setStreamVolume").Args);
		Java.Answers["isMusicActive"] = true;
		Assert.True(plugins.IsAndroidOtherAudioPlayingViaOnlyUnity());
		Assert.Equal("audio", Last("getSystemService").Args[0]);

		// On iPhone, none of these methods reach Java, and IsOtherAudioPlaying reports false.
		Application.platform = RuntimePlatform.IPhonePlayer;
		Java.ClearCalls();
		plugins.RemoveWebViewCache();
		plugins.InitAndroidAudioFocusListener();
		Assert.False(plugins.IsOtherAudioPlaying());
		Assert.Empty(Java.Calls);
		Application.platform = RuntimePlatform.Android;
	}

	[Fact]
	public void AudioFocusLossSwitchesTheMixerToSeOnlyAndAGainBack()
	{
		TitleHost.Launch();
		Engine.Step();
		// Launch requests audio focus with a proxy listener plus (3, 1); the test calls that
		// listener directly to simulate focus changes.
		var request = Last("requestAudioFocus");
		Assert.Equal(new object[] { 3, 1 }, request.Args.Skip(1));
		var listener = (AndroidJavaProxy)request.Args[0];
		var mixer = new AudioMixer();
		var observer = Add<OtherAudioObserver>(new GameObject("Observer"), "mixer", mixer, "defaultSnapshot", new AudioMixerSnapshot(), "seOnlySnapshot", new AudioMixerSnapshot());
		// A focus change of -2 marks other audio as playing, and the observer then weights the
		// SE-only snapshot (0, 1).
		listener.Invoke("onAudioFocusChange", new object[] { -2 });
		Assert.True(NativePlugins.Instance.IsOtherAudioPlaying());
		observer.UpdateMixerSnapshot();
		Assert.Equal(new[] { 0f, 1f }, mixer.Weights);
		// After a change of 1 and a pause and resume, the weights return to the default snapshot
		// (1, 0).
		listener.Invoke("onAudioFocusChange", new object[] { 1 });
		Engine.ApplicationPause(true);
		Engine.ApplicationPause(false);
		Assert.Equal(new[] { 1f, 0f }, mixer.Weights);
	}

	[Fact]
	public void CapturesReplaceAStaleFileAndWaitForTheNewOne()
	{
		var host = new GameObject("Host").AddComponent<CaptureScreenshot>();
		foreach (var (name, capture) in new (string, Func<IEnumerator>)[] { ("shot.png", () => CaptureScreenshot.Capture("shot.png")), ("ScreenShot.png", ShareButton.CaptureScreenshot) })
		{
			string path = Path.Combine(Application.persistentDataPath, name);
			Directory.CreateDirectory(Application.persistentDataPath);
			// A stale file is written first, so the test only passes if the capture waits for the
			// new file. 0x89 is the first byte of the PNG signature.
			File.WriteAllText(path, "stale");
			byte[] seen = null;
			IEnumerator Run() { yield return host.StartCoroutine(capture()); seen = File.ReadAllBytes(path); }
			host.StartCoroutine(Run());
			Assert.True(Engine.RunUntil(() => seen != null, 1f));
			Assert.Equal(0x89, seen[0]);
		}
	}
}
