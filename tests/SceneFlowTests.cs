// Moving between scenes: loading with fades, stage select, day intros, result dialog, ending, in-game menu, how-to.
using System.Collections.Generic;
using System.Linq;
using GoogleMobileAds;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;
using static Builders;
using SM = UnityEngine.SceneManagement.SceneManager;

/// <summary>
/// Each test opens one scene as the first with Open, then advances Engine time and checks the
/// active scene, dialogs, AppData values and one-shot sounds.
/// </summary>
public class SceneFlowTests : World
{
	/// <summary>
	/// Load count per scene name, filled by every registered builder and cleared by Open. It is
	/// keyed by name, so Count and Assert.Single count distinct scenes, not loads.
	/// </summary>
	readonly Dictionary<string, int> loads = new Dictionary<string, int>();
	/// <summary>
	/// Menu template from the latest GameScene build; OpenMenu pops up a copy, so it is null until
	/// a GameScene has loaded.
	/// </summary>
	GameObject menu;

	public SceneFlowTests()
	{
		Scene("TitleScene", c => c.AddComponent<SceneBase>());
		Scene("StageSelectScene", Select);
		Scene("GameBeforeScene", Intro);
		Scene("LastGameBeforeScene", LastIntro);
		Scene("EndingScene", c => Button("TitleButton", Ui("Canvas", null).transform, c.AddComponent<EndingScene>().OnClickTitleButton));
		for (int i = 1; i <= 20; i++) Scene("GameScene" + i, Game);
	}

	void Scene(string name, System.Action<GameObject> build)
	{
		// The count is raised before build runs, and every builder gets the main camera's object,
		// so scene components land on the camera.
		SM.Register(name, () => { loads[name] = loads.GetValueOrDefault(name) + 1; build(MainCamera().gameObject); });
	}

	static Text T(string name, Transform parent) { return Ui(name, parent, typeof(Text)).GetComponent<Text>(); }

	static Image I(string name, Transform parent) { return Ui(name, parent, typeof(Image)).GetComponent<Image>(); }

	/// <summary>
	/// Stage select: buttons Stage1 to Stage20, a Thumbnail button calling OnClickStageThumbnail,
	/// and a thumbnail sprite and title Text per button, set into the scene's fields by name.
	/// </summary>
	static void Select(GameObject camera)
	{
		var canvas = Ui("Canvas", null).transform;
		var scene = camera.AddComponent<StageSelectScene>();
		var buttons = Enumerable.Range(1, 20).Select(i => Button("Stage" + i, canvas, null)).ToList();
		// Substring(5) drops the "Stage" prefix, so button Stage12 gets sprite Thumb12; the select
		// test expects Thumb2 after choosing stage 2.
		Set(scene, "stageThumbnail", Button("Thumbnail", canvas, scene.OnClickStageThumbnail).image, "stageButtons", buttons,
			"stageThumbnailImages", buttons.Select(b => Sprite("Thumb" + b.name.Substring(5))).ToList(), "stageTitles", buttons.Select(b => T("Title", canvas)).ToList());
	}

	static void Intro(GameObject camera)
	{
		var canvas = Ui("Canvas", null).transform;
		// Day name, both speech texts, the two speaker images, and the boy and girl sprites that
		// the intro casts by day parity.
		var scene = Add<BeforeGameScene>(camera, "stageNameText", T("Day", canvas), "demonMsgText", T("DemonMsg", canvas), "playerMsgText", T("PlayerMsg", canvas),
			"player", I("Player", canvas), "demon", I("Demon", canvas), "boyImag", Sprite("Boy"), "guirlImage", Sprite("Girl"));
		Button("Skip", canvas, scene.SkipAction);
	}

	/// <summary>The car carries the scene: its MoveIn clip ends with OnFinishedMoveInCar.</summary>
	static void LastIntro(GameObject camera)
	{
		var canvas = Ui("Canvas", null).transform;
		var car = Ui("Car", canvas, typeof(Image));
		var enemy = I("Enemy", canvas);
		enemy.color = Color.clear;
		Animator(enemy.gameObject, Anim("Attack", 1f));
		var skip = Button("Skip", canvas, null);
		skip.gameObject.SetActive(false);
		// The component sits on the car object, so the MoveIn clip's closing event,
		// OnFinishedMoveInCar, reaches it rather than a camera component.
		var scene = Add<BeforeLastGameScene>(car, "car", Animator(car, Anim("MoveIn", 1f, "1:OnFinishedMoveInCar")), "carDoorOpenImage", Sprite("Open"),
			"carDoorAllOpenImage", Sprite("AllOpen"), "enemy", enemy, "boy", I("Boy", canvas), "girl", I("Girl", canvas), "afraidBoyImage", Sprite("AfraidBoy"),
			"afraidGirlImage", Sprite("AfraidGirl"), "skipButton", skip.gameObject, "demonMsgText", T("DemonMsg", canvas), "playerMsgText", T("PlayerMsg", canvas));
		// The listener is added only now because the button had to exist before the scene, which
		// holds it as skipButton.
		UnityEditor.Events.UnityEventTools.AddPersistentListener(skip.onClick, scene.SkipAction);
	}

	/// <summary>
	/// Stage: a dialog prefab set with separate clear and over result dialogs, a GameScene holding
	/// it on the camera, and a four-button MenuDialog template.
	/// </summary>
	void Game(GameObject camera)
	{
		var prefabs = PrefabHolder();
		var set = ScriptableObject.CreateInstance<GameSceneDialogPrefabs>();
		var hint = Ui("HintDialog", prefabs);
		Add<HintDialog>(hint, "hintMessage", T("Message", hint.transform));
		Set(set, "gameClearDialogPrefab", Result(prefabs), "gameOverDialogPrefab", Result(prefabs), "howToDialogPrefab", TitleHost.HowToDialogPrefab(prefabs), "hintDialogPrefab", hint);
		Add<GameScene>(camera, "dialogPrefabs", set);
		menu = Ui("MenuDialog", prefabs);
		var dialog = menu.AddComponent<MenuDialog>();
		Button("MenuReplay", menu.transform, dialog.OnClickReplayButton);
		Button("GiveUp", menu.transform, dialog.OnClickQuitButton);
		Button("HowTo", menu.transform, dialog.OnClickHowToButton);
		Button("Hint", menu.transform, dialog.OnClickHintButton);
	}

	/// <summary>
	/// One result dialog prefab: day text, player and demon images, four win/lose sprites, one
	/// CanvasGroup of parts, and five buttons.
	/// </summary>
	static GameObject Result(Transform prefabs)
	{
		var go = Ui("ResultDialog", prefabs);
		var dialog = go.AddComponent<GameResultDialog>();
		var parts = Ui("Parts", go.transform, typeof(CanvasGroup)).GetComponent<CanvasGroup>();
		parts.interactable = false;
		Set(dialog, "stageNumberText", T("Day", go.transform), "playerImage", I("Player", go.transform), "demonImage", I("Demon", go.transform), "partsList", new List<CanvasGroup> { parts },
			"manWinSprite", Sprite("ManWin"), "manLoseSprite", Sprite("ManLose"), "womanWinSprite", Sprite("WomanWin"), "womanLoseSprite", Sprite("WomanLose"));
		Button("Next", go.transform, dialog.OnClickNextButton);
		Button("Replay", go.transform, dialog.OnClikcReplayButton);
		Button("Top", go.transform, dialog.OnClickTopButton);
		Button("Stage", go.transform, dialog.OnClickStageButton);
		Button("Ending", go.transform, dialog.OnClickEndingButton);
		return go;
	}

	/// <summary>Loads the scene as the first one, with the persistent managers and the ad manager, behind a touch guard.</summary>
	T Open<T>(string scene) where T : Component
	{
		SM.LoadScene(scene);
		TitleHost.Managers();
		AdMobManager.CreateInstance();
		// Raising the guard lets tests check which scenes lower it, as EndingScene does.
		FadeManager.Instance.ShowTouchGurad();
		// Two frames let the scene start up before loads is cleared, so its own first load is not
		// counted.
		Engine.Step(2);
		loads.Clear();
		return Object.FindObjectOfType<T>();
	}

	static string Active { get { return SM.GetActiveScene().name; } }

	static void Press(string name) { ExecuteEvents.Execute(GameObject.Find(name), new PointerEventData(null), ExecuteEvents.pointerClickHandler); }

	static T Dialog<T>() { return FadeManager.Instance.GetComponentInChildren<T>(); }

	static string[] Se() { return GameObject.Find("Se").GetComponent<AudioSource>().OneShots.Select(s => s.Key.name).ToArray(); }

	void OpenMenu() { FadeManager.Instance.PopUpDialog(Object.Instantiate(menu)); }

	[Fact]
	public void LoadSceneWithFadeRunsTheCallbackUnderTheFadeLoadsRevivesTheBannerAndFadesOutAfterTheLogoTime()
	{
		// Banner loads fail while the title opens and succeed afterwards, so two banners after the
		// switch show that one is requested again on load.
		AdStandIn.FailLoads = true;
		Open<SceneBase>("TitleScene");
		AdStandIn.FailLoads = false;
		var fade = Get<Animator>(FadeManager.Instance, "fadeAnimator");
		int calls = 0;
		CalnoTra.SceneManager.Instance.LoadSceneWithFade("EndingScene", () => calls++, 1f);
		// Traced: at 0.45 s the title is still active under the fade and the callback has not run;
		// by 0.55 s it has run once and EndingScene is active; at 1.45 s the animator is still on
		// FadeIn; by 2.05 s it is on FadeOut and hidden.
		Engine.RunFor(0.45f);
		Assert.Equal((0, "TitleScene", true), (calls, Active, FadeManager.Instance.ShowsFade));
		Engine.RunFor(0.1f);
		Assert.Equal((1, "EndingScene", 2), (calls, Active, AdStandIn.Banners.Count));
		Engine.RunFor(0.9f);
		Assert.Equal("FadeIn", fade.CurrentClipName);
		Engine.RunFor(0.6f);
		Assert.Equal(("FadeOut", false), (fade.CurrentClipName, FadeManager.Instance.ShowsFade));
		Assert.Empty(Engine.Exceptions);
	}

	[Fact]
	public void StageSelectUnlocksUpToMaxStageSelectsOnTheFirstTapAndStartsOnTheSecond()
	{
		AppData.MaxStageNumber = 3;
		var select = Open<StageSelectScene>("StageSelectScene");
		var buttons = Get<List<Button>>(select, "stageButtons");
		Assert.Equal(new[] { true, true, true, false }, buttons.Take(4).Select(b => b.interactable));
		// Stage numbers are 1-based: 2 shows Thumb2 and tints buttons[1] to (1, 0.92, 0.71), while
		// buttons[0] stays white.
		select.OnClickStageButton(2);
		Assert.Equal("Thumb2", Get<Image>(select, "stageThumbnail").sprite.name);
		Assert.Equal((new Color(1, 0.92f, 0.71f), Color.white), (buttons[1].image.color, buttons[0].image.color));
		// The first tap only selects; tapping the same stage again loads its intro within 0.6 s,
		// and each tap plays seButton.
		Engine.RunFor(1f);
		Assert.Equal("StageSelectScene", Active);
		select.OnClickStageButton(2);
		Engine.RunFor(0.6f);
		Assert.Equal((2, "GameBeforeScene"), (AppData.StageNumber, Active));
		Assert.Equal(new[] { "seButton", "seButton" }, Se());
	}

	[Theory]
	[InlineData(0, "StageSelectScene")]
	[InlineData(19, "GameBeforeScene")]
	[InlineData(20, "LastGameBeforeScene")]
	public void ThumbnailStartsTheSelectedStageAndDay20HasItsOwnIntro(int stage, string scene)
	{
		AppData.MaxStageNumber = 20;
		AppData.StageNumber = stage;
		Open<StageSelectScene>("StageSelectScene");
		Press("Thumbnail");
		Engine.RunFor(0.6f);
		// Stage 0 stays on stage select, 19 goes to the normal intro and 20 to its own;
		// StageNumber is left as it was.
		Assert.Equal((stage, scene), (AppData.StageNumber, Active));
	}

	[Theory]
	[InlineData(3, SystemLanguage.Japanese, "Boy", "Girl", "3かいめ", "もうーいいよ！")]
	[InlineData(4, SystemLanguage.English, "Girl", "Boy", "Day 4", "Yes!")]
	public void DayIntroCastsByParityNamesTheDayPlaysTheLinesAfterTheFadeThenLoadsTheStage(int day, SystemLanguage language, string demon, string player, string name, string last)
	{
		Application.systemLanguage = language;
		AppData.StageNumber = day;
		// Odd day 3 casts Boy as demon and Girl as player, even day 4 the reverse, and the day
		// name follows the system language.
		Open<SceneBase>("TitleScene").ChangeGameBeforeScene();
		// At 1.1 s the intro has set its images and day name but no line yet; the lines then run
		// until the stage loads, leaving the last player line.
		Engine.RunFor(1.1f);
		var intro = Object.FindObjectOfType<BeforeGameScene>();
		Assert.Equal((demon, player, name, ""), (Get<Image>(intro, "demon").sprite.name, Get<Image>(intro, "player").sprite.name,
			Get<Text>(intro, "stageNameText").text, Get<Text>(intro, "demonMsgText").text));
		Assert.True(Engine.RunUntil(() => Active == "GameScene" + day, 10));
		Assert.Equal(last, Get<Text>(intro, "playerMsgText").text);
	}

	[Fact]
	public void SkipLoadsTheStageAtOnceAndOnlyOnce()
	{
		AppData.StageNumber = 5;
		Open<BeforeGameScene>("GameBeforeScene");
		Press("Skip");
		Engine.RunFor(0.3f);
		// The second press comes 0.3 s after the first; GameScene5 is active by 0.55 s, and in the
		// next 5 s no other scene loads.
		Press("Skip");
		Engine.RunFor(0.25f);
		Assert.Equal("GameScene5", Active);
		Engine.RunFor(5f);
		Assert.Single(loads);
		Assert.Empty(Engine.Exceptions);
	}

	[Fact]
	public void Day20IntroDrivesTheCarInPlaysTheStorySavesItAndOffersTheSkipOnLaterVisits()
	{
		AppData.StageNumber = 20;
		var intro = Open<BeforeLastGameScene>("LastGameBeforeScene");
		// First visit: Skip is hidden. SkipAction at 1 s stops the BGM, which is BgmHiphop and
		// playing again a second later while the intro is still active.
		Assert.False(Get<GameObject>(intro, "skipButton").activeSelf);
		Engine.RunFor(1f);
		intro.SkipAction();
		Assert.False(AudioManager.Instance.IsPlayingBgm);
		Engine.RunFor(1f);
		Assert.Equal(("LastGameBeforeScene", AudioData.AudioName.BgmHiphop, true), (Active, AppData.CurrentAudioName, AudioManager.Instance.IsPlayingBgm));
		Assert.True(Engine.RunUntil(() => Active == "GameScene20", 20));
		Assert.Equal(("AllOpen", "たすけてー！"), (Get<Animator>(intro, "car").GetComponent<Image>().sprite.name, Get<Text>(intro, "playerMsgText").text));

		Relaunch();
		AppData.LoadGameData();
		intro = Open<BeforeLastGameScene>("LastGameBeforeScene");
		// After Relaunch and LoadGameData, Skip is active on arrival, so finishing the story was
		// saved.
		Assert.True(Get<GameObject>(intro, "skipButton").activeSelf);
		Assert.Empty(Engine.Exceptions);
	}

	[Fact]
	public void ClearDialogShowsTheImagesAndDayFadesInItsPartsAndNextDayLoadsTheIntro()
	{
		AppData.StageNumber = 3;
		Open<GameScene>("GameScene3").GameClear(Player.PlayerKind.man);
		var dialog = Dialog<GameResultDialog>();
		Assert.Equal(("ManLose", "WomanWin", "3かいめ"), (Get<Image>(dialog, "playerImage").sprite.name, Get<Image>(dialog, "demonImage").sprite.name, Get<Text>(dialog, "stageNumberText").text));
		var parts = Get<List<CanvasGroup>>(dialog, "partsList")[0];
		// Parts stay non-interactable under the touch guard at 0.6 s; by 1 s they are at full
		// alpha and interactable, and the guard is down.
		Engine.RunFor(0.6f);
		Assert.Equal((false, true), (parts.interactable, FadeManager.Instance.ShowsTouchGuard));
		Engine.RunFor(0.4f);
		Assert.Equal((1f, true, false), (parts.alpha, parts.interactable, FadeManager.Instance.ShowsTouchGuard));
		// Next raises StageNumber to 4 before any frame passes, then loads the intro and closes
		// the dialog, playing seButton after seWin.
		Press("Next");
		Assert.Equal(4, AppData.StageNumber);
		Engine.RunFor(0.6f);
		Assert.Equal(("GameBeforeScene", false), (Active, FadeManager.Instance.ShowsDialog));
		Assert.Equal(new[] { "seWin", "seButton" }, Se());
	}

	[Theory]
	[InlineData("Replay", 8, "GameScene8", "WomanLose")]
	[InlineData("Top", 7, "TitleScene", "ManLose")]
	[InlineData("Stage", 7, "StageSelectScene", "ManLose")]
	[InlineData("Ending", 7, "EndingScene", "ManLose")]
	[InlineData("Next", 19, "LastGameBeforeScene", "ManLose")]
	public void FailureDialogShowsTheDemonLosingAndEachButtonLoadsItsSceneClosingWithASound(string button, int day, string scene, string demon)
	{
		Application.systemLanguage = SystemLanguage.English;
		AppData.StageNumber = day;
		Open<GameScene>("GameScene" + day).GameFailed();
		var dialog = Dialog<GameResultDialog>();
		// Failure shows WomanLose as demon on even day 8 and ManLose on odd days; Next from day 19
		// leads to the day-20 intro.
		Assert.Equal((demon, "Day" + day), (Get<Image>(dialog, "demonImage").sprite.name, Get<Text>(dialog, "stageNumberText").text));
		Engine.RunFor(1f);
		Press(button);
		Engine.RunFor(0.6f);
		// loads.Count 1 means one distinct scene was loaded, the button's own, and the dialog is
		// gone.
		Assert.Equal((scene, 1, false), (Active, loads.Count, FadeManager.Instance.ShowsDialog));
		Assert.Equal(new[] { "seLose", "seButton" }, Se());
	}

	[Fact]
	public void EndingLiftsTheTouchGuardAndItsTitleButtonFadesTheBgmOutBeforeLoadingTheTitle()
	{
		Open<EndingScene>("EndingScene");
		// EndingScene lowers the guard that Open raised. After the title press the BGM still plays
		// at 0.9 s and has stopped when TitleScene is active at 1.1 s.
		Assert.False(FadeManager.Instance.ShowsTouchGuard);
		AudioManager.Instance.PlayBgm(AudioData.AudioName.BgmMain, true);
		Press("TitleButton");
		Engine.RunFor(0.9f);
		Assert.Equal(("EndingScene", true), (Active, AudioManager.Instance.IsPlayingBgm));
		Engine.RunFor(0.2f);
		Assert.Equal(("TitleScene", false), (Active, AudioManager.Instance.IsPlayingBgm));
	}

	[Fact]
	public void MenuReplayReloadsTheStageAndGiveUpShowsTheFailureDialog()
	{
		AppData.StageNumber = 2;
		Open<GameScene>("GameScene2");
		OpenMenu();
		Engine.Step(1);
		Press("MenuReplay");
		Engine.RunFor(0.6f);
		Assert.Equal(("GameScene2", 1, false), (Active, loads.Count, FadeManager.Instance.ShowsDialog));
		OpenMenu();
		Engine.Step(1);
		// GiveUp replaces the menu with the result dialog within one frame, playing only seLose.
		Press("GiveUp");
		Engine.Step(1);
		Assert.Equal((false, true), (Dialog<MenuDialog>() != null, Dialog<GameResultDialog>() != null));
		Assert.Equal(new[] { "seLose" }, Se());
	}

	[Theory]
	[InlineData(2, SystemLanguage.Japanese, false, "ハシゴを使えば木の上にも手が届く。")]
	[InlineData(7, SystemLanguage.English, false, "Break the balloon with a chestnut.")]
	[InlineData(1, SystemLanguage.Japanese, false, "タンスや気になるところをタップして友達を探そう。")]
	[InlineData(2, SystemLanguage.English, true, "Can't display Ad. Please try again at the place of good connection.")]
	public void HintShowsAfterTheInterstitialClosesOrTheConnectionMessageWhenItCouldNotShow(int day, SystemLanguage language, bool adFails, string text)
	{
		Application.systemLanguage = language;
		// With ads loading, the interstitial shows first and the hint follows its close; with
		// failed loads the hint dialog is up at once with the connection message.
		AdStandIn.FailLoads = adFails;
		AppData.StageNumber = day;
		Open<GameScene>("GameScene" + day);
		OpenMenu();
		Engine.Step(1);
		Press("Hint");
		Engine.Step(2);
		var ad = AdStandIn.Interstitials[0];
		Assert.Equal((!adFails, adFails), (ad.Showing, Dialog<HintDialog>() != null));
		ad.CloseByUser();
		Engine.Step(2);
		Assert.Equal(text, Get<Text>(Dialog<HintDialog>(), "hintMessage").text);
	}

	[Fact]
	public void MenuHowToSwapsInTheTutorialWhoseClipEventsChainToTheLastMessage()
	{
		Open<GameScene>("GameScene1");
		OpenMenu();
		Engine.Step(1);
		Press("HowTo");
		Engine.Step(1);
		var howTo = Dialog<HowToDialog>();
		Assert.Null(Dialog<MenuDialog>());
		var hint = Get<Text>(howTo, "hintText").gameObject;
		// By 1.6 s the closet is on OpenedCloset with the hint hidden; the clip events then chain
		// until the hint shows, with the last message and the change-room text.
		Engine.RunFor(1.6f);
		Assert.Equal(("OpenedCloset", false), (Get<Image>(howTo, "closet").sprite.name, hint.activeSelf));
		Assert.True(Engine.RunUntil(() => hint.activeSelf, 10));
		Assert.Equal(("さあ友達をさがせ！", true), (Get<Text>(howTo, "messageText").text, Get<Text>(howTo, "changeRoomText").gameObject.activeSelf));
		Assert.Empty(Engine.Exceptions);
	}
}
