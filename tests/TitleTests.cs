/*
 * Drives the title scene through launches and button presses and checks what each leaves behind:
 * save loading, the banner, background music, the sound toggle, panel slides, stage starts and the
 * earned review. Each test begins on the fresh launch the World base gives it. A Relaunch in the
 * middle of a test resets the static state but keeps the save folder, which is how saving is
 * checked. Buttons are clicked by sending a pointer click straight to the named object.
 */
using UnityEditor.Events;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;
using static Builders;

public class TitleTests : World
{
	/// <summary>
	/// GameObject.Find returns only active objects, so a button that is hidden cannot be pressed
	/// this way.
	/// </summary>
	static void Press(string name) { ExecuteEvents.Execute(GameObject.Find(name), new PointerEventData(null), ExecuteEvents.pointerClickHandler); }

	static Sprite SoundImage() { return GameObject.Find("SoundButton").GetComponent<Image>().sprite; }

	static AudioSource Bgm() { return GameObject.Find("Bgm").GetComponent<AudioSource>(); }

	/// <summary>
	/// A value of 0 means the title room and -640 the next room, one screen width over.
	/// </summary>
	static float PanelX() { return GameObject.Find("TitlePanel").GetComponent<RectTransform>().anchoredPosition.x; }

	[Fact]
	public void FirstLaunchLoadsTheSaveShowsTheBannerPlaysTheBgmAndTheHowToButtonPopsUpItsDialog()
	{
		AppData.LoadGameData();
		// The 5 must survive the Relaunch, so the title's own load is what brings it back.
		AppData.MaxStageNumber = 5;
		Relaunch();

		TitleHost.Launch();
		Engine.RunFor(1f);
		Assert.True(AppData.HasInitialized);
		Assert.Equal(5, AppData.MaxStageNumber);
		var banner = GoogleMobileAds.AdStandIn.LastBanner;
		Assert.True(banner.Loaded && banner.Visible && banner.Calls.Contains("Show"));
		Assert.True(Bgm().isPlaying && Bgm().loop);
		Assert.Equal("bgmSka", Bgm().clip.name);
		Assert.Equal("SoundOn", SoundImage().name);

		Press("HowToButton");
		Engine.RunFor(0.3f);
		var howTo = Object.FindObjectOfType<HowToDialog>();
		Assert.Equal("DialogPanel", howTo.transform.parent.name);
		Assert.Equal(Vector3.one, howTo.transform.localScale);
		Assert.True(FadeManager.Instance.ShowsDialog);
		Assert.Empty(Engine.Exceptions);
	}

	[Fact]
	public void ASecondTitleStartDoesNotLoadAgainAndTheEarnedReviewPopsUpOnceTheFadeIsOver()
	{
		var title = TitleHost.Launch();
		Engine.RunFor(1f);
		// The save now holds stage 9, but the highest stage must stay at 1 after the second title
		// start, which shows the save is not loaded again.
		PlayerPrefs.SetString("SaveDataKey", "{\"maxStageNumber\":9,\"isSoundOn\":true}");
		AppData.CanDisplayReview = true;

		title.ChangeTitileScene();
		Assert.True(Engine.RunUntil(() => !title && Object.FindObjectOfType<TitleScene>(), 2f));
		Engine.Step(2);
		Assert.True(FadeManager.Instance.ShowsFade);
		Assert.Null(Object.FindObjectOfType<ReviewDialog>());
		// The review flag is cleared at once, but the dialog may appear only after the fade ends.
		Assert.False(AppData.CanDisplayReview);

		Assert.True(Engine.RunUntil(() => Object.FindObjectOfType<ReviewDialog>(), 2f));
		Assert.False(FadeManager.Instance.ShowsFade);
		Assert.Equal(1, AppData.MaxStageNumber);
		// Each of these must exist once, so a second title start must not add another banner, fade
		// manager or audio manager.
		Assert.Single(GoogleMobileAds.AdStandIn.Banners);
		Assert.Single(Object.FindObjectsOfType<FadeManager>());
		Assert.Single(Object.FindObjectsOfType<AudioManager>());
		Assert.Empty(Engine.Exceptions);
	}

	[Fact]
	public void StartAndTitleButtonsSlideThePanelOneRoomWithTheTouchGuardUpOnlyDuringTheSlide()
	{
		TitleHost.Launch();
		Engine.RunFor(1f);
		Assert.Null(GameObject.Find("TouchGuard"));

		Press("StartButton");
		Engine.Step(10);
		Assert.True(FadeManager.Instance.ShowsTouchGuard && GameObject.Find("TouchGuard"));
		Assert.InRange(PanelX(), -639f, -1f);
		Assert.True(Engine.RunUntil(() => !FadeManager.Instance.ShowsTouchGuard, 1f));
		Assert.Equal(-640f, PanelX());
		Assert.Null(GameObject.Find("TouchGuard"));

		Press("BackToTitleButton");
		Assert.True(FadeManager.Instance.ShowsTouchGuard);
		Assert.True(Engine.RunUntil(() => !FadeManager.Instance.ShowsTouchGuard, 1f));
		Assert.Equal(0f, PanelX());
		Assert.Empty(Engine.Exceptions);
	}

	[Theory]
	[InlineData(3, "GameBeforeScene")]
	[InlineData(20, "LastGameBeforeScene")]
	public void AStageButtonOnTheTitlePanelStartsThatStageThroughItsIntro(int stage, string intro)
	{
		TitleHost.Launch();
		// The intro scene is registered as an object with the intro's name, so RunUntil can detect
		// the scene change by finding it.
		UnityEngine.SceneManagement.SceneManager.Register(intro, () => new GameObject(intro));
		var button = Button("StageButton", GameObject.Find("TitlePanel").transform, null);
		// A persistent int listener makes the button act like one wired in the inspector with its
		// stage number.
		UnityEventTools.AddIntPersistentListener(button.onClick, Object.FindObjectOfType<ChangePanel>().OnClickStageButton, stage);
		Engine.RunFor(1f);

		Press("StageButton");
		Assert.True(Engine.RunUntil(() => GameObject.Find(intro), 2f));
		Assert.Equal(stage, AppData.StageNumber);
		Assert.Null(Object.FindObjectOfType<TitleScene>());
		Assert.Empty(Engine.Exceptions);
	}

	[Fact]
	public void TheSoundButtonTurnsSoundOffSavedAndOnAgainWithTheCurrentBgm()
	{
		TitleHost.Launch();
		Engine.RunFor(1f);

		Press("SoundButton");
		Assert.False(AppData.IsSoundOn);
		Assert.False(Bgm().isPlaying || AudioManager.Instance.IsPlayingBgm);
		Assert.Equal("SoundOff", SoundImage().name);

		// After the relaunch, sound must still be off, because it was read back from the save.
		Relaunch();
		TitleHost.Launch();
		Engine.RunFor(1f);
		Assert.False(AppData.IsSoundOn);
		Assert.False(Bgm().isPlaying);
		Assert.Equal("SoundOff", SoundImage().name);

		// Turning sound on must play whichever music is current, here bgmPop.
		AppData.CurrentAudioName = AudioData.AudioName.BgmPop;
		Press("SoundButton");
		Assert.True(AppData.IsSoundOn && Bgm().isPlaying);
		Assert.Equal("bgmPop", Bgm().clip.name);
		Assert.Equal("SoundOn", SoundImage().name);
		Assert.Empty(Engine.Exceptions);
	}

	[Theory]
	[InlineData(6, AudioData.AudioName.BgmSka, 7, "bgmSub")]
	[InlineData(0, AudioData.AudioName.BgmHiphop, 0, "bgmMain")]
	public void TheTitleRotatesTheBgmOnTheSeventhClearOrAfterHiphop(int clears, AudioData.AudioName playing, int clearsAfter, string bgm)
	{
		// Row one: six clears while Ska plays give 7 clears and "bgmSub". Row two: no clears while
		// Hiphop plays keep 0 clears and give "bgmMain".
		AppData.TodaysClearCount = clears;
		AppData.CurrentAudioName = playing;
		TitleHost.Launch();
		Engine.RunFor(1f);
		Assert.Equal(clearsAfter, AppData.TodaysClearCount);
		Assert.Equal(bgm, Bgm().clip.name);
	}
}
