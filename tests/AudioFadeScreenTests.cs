/*
 * Exercises the game's audio, fade and dialog, screen and device helpers against the persistent
 * managers that TitleHost.Managers builds under a main camera. The constructor keeps AudioManager
 * and FadeManager and subscribes a log hook, so tests can assert on the Unity log as "Type:text"
 * strings. Most tests advance simulated time with Engine.RunFor or Engine.Step and then check
 * AudioSource state, recorded one-shots, CanvasGroup alpha or RectTransform values. Static state
 * such as Screen, SystemInfo, AppData and Application.systemLanguage is set inside tests. Disposal
 * unhooks the log before the base World cleanup runs.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;
using static Builders;
using A = AudioData.AudioName;

// The persistent managers of the example, without a scene; screen settings are put back after each test.
public class AudioFadeScreenTests : World, IDisposable
{
	/// <summary>
	/// Kept from the constructor so tests don't look the singletons up each time; the scene-load
	/// test also relies on these references staying non-null after the scene changes.
	/// </summary>
	readonly AudioManager audio;
	readonly FadeManager fade;
	/// <summary>
	/// Filled by Log as "Warning:…", "Error:…" or "Log:…", so an assert names both the LogType and
	/// the message.
	/// </summary>
	readonly List<string> logs = new List<string>();

	/// <summary>
	/// The camera comes first so Camera.main exists when the managers are built;
	/// FadeInAnimationDialog later reads its background colour.
	/// </summary>
	public AudioFadeScreenTests()
	{
		MainCamera();
		TitleHost.Managers();
		audio = AudioManager.Instance;
		fade = FadeManager.Instance;
		Application.logMessageReceived += Log;
	}

	void Log(string text, string trace, LogType type) { logs.Add(type + ":" + text); }

	/// <summary>
	/// The hook must come off before base disposal, or a later test's log messages would be added
	/// to this instance's list.
	/// </summary>
	void IDisposable.Dispose()
	{
		Application.logMessageReceived -= Log;
		Dispose();
	}

	/// <summary>
	/// Each player (Bgm, Se, Voice) is a child of the AudioManager object, found by name.
	/// </summary>
	AudioSource Source(string player) { return audio.transform.Find(player).GetComponent<AudioSource>(); }
	/// <summary>
	/// Joins recorded one-shots as "clip@volumeScale". For example, a muted PlaySe of seLose shows
	/// as "seLose@0".
	/// </summary>
	string Heard(string player) { return string.Join(",", Source(player).OneShots.Select(s => s.Key.name + "@" + s.Value)); }
	/// <summary>
	/// The default dpi of 326 is used whenever a test only cares about the resolution.
	/// </summary>
	void Display(int w, int h, float dpi = 326) { Screen.width = w; Screen.height = h; Screen.dpi = dpi; }

	[Fact]
	public void BgmPlaysOnceAtATimeAndAPausedClipIsNotFinished()
	{
		// bgmPop is started without looping and with a finish callback; the second PlayBgm is
		// refused with a warning while it plays.
		int finished = 0;
		audio.PlayBgm(A.BgmPop, false, () => finished++);
		audio.PlayBgm(A.BgmMain);
		Assert.Equal("bgmPop", Source("Bgm").clip.name);
		Assert.Contains("Warning:BGM再生中です。", logs);
		// The 100 s spent paused don't count toward the clip's end. After unpausing, it finishes
		// between 89.9 s and 90.1 s, and the callback fires once only.
		audio.PauseBgm();
		Engine.RunFor(100f);
		Assert.True(audio.IsPlayingBgm);
		audio.UnPauseBgm();
		Engine.RunFor(89.9f);
		Assert.Equal(0, finished);
		Engine.RunFor(0.2f);
		Assert.Equal(1, finished);
		Assert.False(audio.IsPlayingBgm);
		Engine.RunFor(1f);
		Assert.Equal(1, finished);

		// With sound turned off, neither BGM nor SE produces any playback.
		AppData.IsSoundOn = false;
		audio.PlayBgm(A.BgmMain);
		audio.PlaySe(A.SeWin);
		Assert.False(audio.IsPlayingBgm);
		Assert.Empty(Source("Se").OneShots);
	}

	[Fact]
	public void PreparedSoundsWaitForTheirPlayOrTheirTime()
	{
		// Preparing only assigns the clip. Nothing plays until PlayPreparedBgm, and a second
		// prepare while playing leaves bgmSub in place.
		audio.PreparePlayBgm(A.BgmSub, true);
		Engine.Step(2);
		Assert.False(Source("Bgm").isPlaying);
		audio.PlayPreparedBgm();
		Assert.True(Source("Bgm").isPlaying && Source("Bgm").loop && audio.IsPlayingBgm);
		audio.PreparePlayBgm(A.BgmPop);
		Assert.Equal("bgmSub", Source("Bgm").clip.name);

		audio.StopBgm();
		int finished = 0;
		audio.PreparePlayBgm(A.BgmPop, false, () => finished++);
		// Scheduled 1 s ahead, the non-looping clip is still playing at 90.5 s and has finished by
		// 91.1 s, so the end is measured from the scheduled start.
		audio.PlayScheduledPreparedBgm(AudioSettings.dspTime + 1);
		Engine.RunFor(90.5f);
		Assert.True(audio.IsPlayingBgm);
		Engine.RunFor(0.6f);
		Assert.Equal(1, finished);

		audio.PreparePlaySe(A.SeWin, () => finished++);
		// A scheduled SE keeps its clip; the PreparePlaySe right after it doesn't replace seWin.
		// The callback has fired by 1.6 s, which brings finished to 2.
		audio.PlayScheduledPreparedSe(AudioSettings.dspTime + 0.5);
		audio.PreparePlaySe(A.SeLose);
		Assert.Equal("seWin", Source("Se").clip.name);
		Engine.RunFor(1.6f);
		Assert.Equal(2, finished);
		audio.PreparePlaySe(A.SeLose);
		audio.PlayPreparedSe();
		Assert.True(audio.IsPlayingSe);
		Assert.Equal("seLose", Source("Se").clip.name);
	}

	[Fact]
	public void FadeOutBgmLowersTheVolumeThenStopsAndRestoresIt()
	{
		// Fading over 2 s brings the volume to about 0.5 after 1 s. Once done, playback stops and
		// the volume goes back to 1.
		audio.PlayBgm(A.BgmMain, true);
		audio.FadeOutBgm(2f);
		Engine.RunFor(1f);
		Assert.Equal(0.5f, Source("Bgm").volume, 1);
		Assert.True(audio.IsPlayingBgm);
		Engine.RunFor(1.05f);
		Assert.False(audio.IsPlayingBgm);
		Assert.Equal(1f, Source("Bgm").volume);

		// Stopping during a fade and starting new BGM must cancel the old fade, so the new track
		// keeps volume 1 and keeps playing after the old fade's end.
		audio.PlayBgm(A.BgmMain, true);
		audio.FadeOutBgm(2f);
		Engine.RunFor(1f);
		audio.StopBgm();
		audio.PlayBgm(A.BgmSub, true);
		Engine.RunFor(2f);
		Assert.True(audio.IsPlayingBgm);
		Assert.Equal(1f, Source("Bgm").volume);
	}

	[Fact]
	public void DelaySeRepeatsUntilStoppedAndRefusesASecondLoop()
	{
		// With a 0.5 s interval, plays land at 0, 0.5 and 1.0 s, giving three seButton one-shots
		// by 1.01 s. The seWin call is refused while the loop runs.
		audio.PlayDelaySe(A.SeButton, 0.5f);
		audio.PlayDelaySe(A.SeWin, 0.5f);
		Engine.RunFor(1.01f);
		Assert.Equal("seButton@1,seButton@1,seButton@1", Heard("Se"));
		Assert.Contains("Log:SEループ中です。", logs);
		audio.StopDelayPlaySe();
		Engine.RunFor(1f);
		Assert.Equal(3, Source("Se").OneShots.Count);

		// StopAllSounds ends the SE loop after its first play (the 4th one-shot in total) and
		// stops BGM as well.
		audio.PlayDelaySe(A.SeWin, 0.5f);
		audio.PlayBgm(A.BgmMain, true);
		audio.StopAllSounds();
		Engine.RunFor(1f);
		Assert.Equal(4, Source("Se").OneShots.Count);
		Assert.False(audio.IsPlayingBgm);
	}

	[Fact]
	public void VoiceSeMutePitchWarmUpAndTheButtonSound()
	{
		audio.PlayVoice(A.SeWin);
		// Mute applies to Bgm and Se but not to Voice, and a muted one-shot is recorded with
		// volume scale 0.
		audio.Mute = true;
		audio.PlaySe(A.SeLose);
		audio.BgmPitch = 1.5f;
		Assert.True(audio.Mute && Source("Bgm").mute && Source("Se").mute && !Source("Voice").mute);
		Assert.Equal(1.5f, Source("Bgm").pitch);
		Assert.Equal("seWin@1", Heard("Voice"));
		Assert.Equal("seLose@0", Heard("Se"));
		audio.Mute = false;

		// The warm-up play uses volume scale 0 and leaves the source volume at 1.
		audio.transform.Find("Voice").GetComponent<AudioPlayer>().PlayOneShotWarmUp(Clip("x", 1f));
		Assert.Equal("seWin@1,x@0", Heard("Voice"));
		Assert.Equal(1f, Source("Voice").volume);

		// ButtonClickSound hooks the button's onClick after a frame, adding seButton at full
		// volume to the Se player.
		var button = Button("Button", null, null);
		button.gameObject.AddComponent<ButtonClickSound>();
		Engine.Step();
		button.onClick.Invoke();
		Assert.Equal("seLose@0,seButton@1", Heard("Se"));
	}

	[Fact]
	public void BgmRotatesByBlocksOfSevenAndHipHopIsAlwaysReplaced()
	{
		var scene = new GameObject("Scene").AddComponent<SceneBase>();
		// Cases of (clear count, current BGM, expected count, expected BGM). Counts 6 and 13 are
		// incremented and flip Main and Sub. Hip-hop is replaced by Main at 3 and by Sub at 8,
		// with the count unchanged. Pop at 2 is left alone.
		foreach (var (count, current, after, expected) in new[] {
			(6, A.BgmMain, 7, A.BgmSub), (13, A.BgmSub, 14, A.BgmMain),
			(3, A.BgmHiphop, 3, A.BgmMain), (8, A.BgmHiphop, 8, A.BgmSub), (2, A.BgmPop, 2, A.BgmPop) })
		{
			audio.PlayBgm(current, true);
			AppData.TodaysClearCount = count;
			AppData.CurrentAudioName = current;
			scene.UpdateBGM();
			Assert.Equal(after, AppData.TodaysClearCount);
			Assert.Equal(expected, AppData.CurrentAudioName);
			// The enum name and the clip name differ only in case, so the comparison ignores case.
			Assert.Equal(expected.ToString(), Source("Bgm").clip.name, true);
			Assert.True(Source("Bgm").loop && audio.IsPlayingBgm);
			audio.StopBgm();
		}
	}

	[Fact]
	public void FadesCallBackFromTheirClipsAndTheTouchGuardShows()
	{
		// Get reads the manager's serialized field by name, since the canvas group isn't exposed.
		var canvas = Get<CanvasGroup>(fade, "fadeCanvasGroup");
		var done = new List<string>();
		fade.FadeIn(() => done.Add("in"));
		Assert.True(fade.ShowsFade && canvas.gameObject.activeSelf);
		// The fade-in completes between 0.45 s and 0.55 s. FadeOut's callback runs while ShowsFade
		// is still true but after the canvas object is deactivated.
		Engine.RunFor(0.45f);
		Assert.Empty(done);
		Engine.RunFor(0.1f);
		fade.FadeOut(() => done.Add("out:" + fade.ShowsFade + canvas.gameObject.activeSelf));
		Engine.RunFor(0.55f);
		Assert.Equal(new[] { "in", "out:TrueFalse" }, done);
		Assert.False(fade.ShowsFade);

		// CatInFade shows the full cover at once, and EraseFade clears it at once, with no
		// animation.
		fade.CatInFade();
		Assert.True(fade.ShowsFade && canvas.gameObject.activeSelf && canvas.alpha == 1f);
		fade.EraseFade();
		Assert.False(fade.ShowsFade || canvas.gameObject.activeSelf || canvas.alpha != 0f);

		var guard = Get<Image>(fade, "touchGurdPanel").gameObject;
		fade.ShowTouchGurad();
		Assert.True(fade.ShowsTouchGuard && guard.activeSelf);
		fade.RemoveTouchGurd();
		Assert.False(fade.ShowsTouchGuard || guard.activeSelf);
	}

	[Fact]
	public void DialogsPopUpFadeInChangeAndFadeOut()
	{
		var panel = Get<Image>(fade, "dialogPanel");
		var group = Get<CanvasGroup>(fade, "dialogCanvasGroup");
		var first = Ui("First", null);
		// The dialog is reparented under the panel and scales up. Scale is about 0.4 at 0.1 s and
		// exactly one by 0.26 s, when the animation flag clears.
		fade.PopUpDialog(first);
		Assert.True(fade.ShowsDialog && fade.PlayingDialogAnimation && panel.gameObject.activeSelf);
		Assert.Same(panel.transform, first.transform.parent);
		Engine.RunFor(0.1f);
		Assert.Equal(0.4f, first.transform.localScale.x, 1);
		Engine.RunFor(0.16f);
		Assert.Equal(Vector3.one, first.transform.localScale);
		Assert.False(fade.PlayingDialogAnimation);

		var second = Ui("Second", null);
		// The old dialog is destroyed one frame later, which is why a Step comes before the Unity
		// null check on first.
		fade.ChangeDialog(second);
		Engine.Step();
		Assert.True(first == null && second.transform.parent == panel.transform);

		int closed = 0;
		fade.FadeOutDialog(() => closed++);
		// Group alpha is about 0.5 halfway through. After it finishes, the dialog is destroyed,
		// alpha is reset to 1 for the next dialog, and the panel is hidden.
		Engine.RunFor(0.5f);
		Assert.Equal(0.5f, group.alpha, 1);
		Engine.RunFor(0.55f);
		Assert.True(closed == 1 && second == null && group.alpha == 1f && !panel.gameObject.activeSelf && !fade.ShowsDialog);

		var camera = Camera.main.backgroundColor;
		var third = Ui("Third", null);
		// The panel fades from alpha 0 to the camera background colour at alpha 0.9 over about one
		// second.
		fade.FadeInAnimationDialog(third);
		Assert.Equal(0f, panel.color.a);
		Engine.RunFor(1.05f);
		Assert.Equal(new Color(camera.r, camera.g, camera.b, 0.9f), panel.color);
		Assert.True(fade.ShowsDialog && !fade.PlayingDialogAnimation);

		fade.SetDialogRaycastTarget(false);
		Assert.False(panel.raycastTarget);
		fade.SetDialogBackGroundColor(new Color(1f, 0f, 0f, 1f));
		// Resetting goes to black at alpha 0.5, whatever colour was set before.
		fade.ResetDialogBackGroundColor();
		Assert.Equal(new Color(0f, 0f, 0f, 0.5f), panel.color);
		fade.RemoveDialog();
		Engine.Step();
		Assert.True(third == null && !panel.gameObject.activeSelf && !fade.ShowsDialog);

		int called = 0;
		// FadeInDialog only logs an error; its callback is never invoked.
		fade.FadeInDialog(() => called++);
		Engine.RunFor(1f);
		Assert.Contains("Error:フェードインダイアログが呼ばれました。", logs);
		Assert.Equal(0, called);
	}

	[Fact]
	public void DeviceTypeMagnificationAndVersions()
	{
		// Both landscape resolutions count as tablets and the 1080x1920 portrait as a phone.
		// ScreenRate is long side over short side, so 1920/1080 in either orientation.
		foreach (var (w, h, type) in new[] { (1600, 1000, Constants.DeviceType.AndroidTablet), (2048, 1536, Constants.DeviceType.AndroidTablet), (1080, 1920, Constants.DeviceType.Android) })
		{
			Display(w, h);
			Assert.Equal(type, Constants.CurrentDeviceType);
		}
		Assert.Equal(1920f / 1080f, Constants.ScreenRate);
		Display(1920, 1080);
		Assert.Equal(1920f / 1080f, Constants.ScreenRate);

		// Lower dpi gives a lower magnification: 283 gives 2, 208 gives 1.5, and 176 gives 1.1.
		foreach (var (dpi, scale) in new[] { (283f, 2f), (208f, 1.5f), (176f, 1.1f) })
		{
			Screen.dpi = dpi;
			Assert.Equal(scale, Constants.getDisplayMagnification(), 4);
		}

		// "iOS 10.2.1" parses as 10.2 and "Apple A10 GPU" as 10. Empty strings give -1 from both,
		// and no Apple A-series GPU is reported.
		SystemInfo.operatingSystem = "iOS 10.2.1";
		SystemInfo.graphicsDeviceName = "Apple A10 GPU";
		Assert.Equal(10.2f, Constants.GetiOSVersion());
		Assert.Equal(10f, Constants.GetIOSGpuVersion());
		Assert.True(Constants.IsAppleAGPU());
		SystemInfo.operatingSystem = SystemInfo.graphicsDeviceName = "";
		Assert.Equal(-1f, Constants.GetiOSVersion());
		Assert.Equal(-1f, Constants.GetIOSGpuVersion());
		Assert.False(Constants.IsAppleAGPU());
	}

	[Fact]
	public void FittersPlaceByDeviceTypeAndFollowTheirTarget()
	{
		// Each fitter is built while its display is set. For example, the phone value is 50 × 3 ×
		// 1136 / 1920 = 88.75, and the tablet value is 90 × 2 × 1136 / 2048 ≈ 99.84.
		Display(1080, 1920, 480);
		var phone = Ui("Phone", null, typeof(UILowerSpaceFitter)).transform as RectTransform;
		Display(2048, 1536, 320);
		var tablet = Ui("Tablet", null, typeof(UguiMinLower)).transform as RectTransform;
		Assert.Equal(50f * 3 * 1136 / 1920, phone.anchoredPosition.y, 3);
		Assert.Equal(90f * 2 * 1136 / 2048, tablet.anchoredPosition.y, 3);

		var target = Ui("Target", null).transform as RectTransform;
		target.anchoredPosition = new Vector2(0, 130);
		var margin = Add<UguiBottomMarginAdjuster>(Ui("Margin", null), "targetRect", target).transform as RectTransform;
		var position = Add<UguiBottomPositionAdjuster>(Ui("Position", null), "targetRect", target).transform as RectTransform;
		var camera = Camera.main;
		Add<CameraFieldSizeFitter>(camera.gameObject, "targetCamera", camera, "fieldOfView", 40f);
		Add<CameraPositionFitter>(camera.gameObject, "targetPosition", Vector3.one);
		Engine.Step();
		// Both bottom adjusters follow the target's y of 130 minus 100, giving 30. The margin
		// adjuster's offsetMin also carries a fixed (-50, -50). The camera fitters give a field of
		// view of 60 and reset the local position.
		Assert.Equal(new Vector2(0, 30), margin.offsetMin - new Vector2(-50, -50));
		Assert.Equal(new Vector2(0, 30), position.anchoredPosition);
		Assert.Equal(60f, camera.fieldOfView);
		Assert.Equal(Vector3.zero, camera.transform.localPosition);
	}

	[Fact]
	public void ScreenSettingsHiddenItemsAndObjectsKeptOnLoad()
	{
		var settings = new GameObject("Settings").AddComponent<ScreenSettings>();
		// With width matching, 1280x2272 scales to 320x568 (factor 320/1280 = 0.25). With match
		// mode 1, it scales by height to 640x1136 (factor 1136/2272 = 0.5).
		Set(settings, "preferredSize", new Vector2(320, 1136), "preferredRefreshRate", 30);
		Display(1280, 2272);
		settings.UpdateSettings(true);
		Assert.Equal((320, 568, 30), (Screen.width, Screen.height, Application.targetFrameRate));
		var mode = FindField(typeof(ScreenSettings), "screenMatchMode");
		mode.SetValue(settings, Enum.ToObject(mode.FieldType, 1));
		Display(1280, 2272);
		settings.UpdateSettings(false);
		Assert.Equal((640, 1136), (Screen.width, Screen.height));

		// AndroidInvalidItem deactivates its object as soon as it's added.
		Assert.False(new GameObject("Hidden", typeof(AndroidInvalidItem)).activeSelf);

		UnityEngine.SceneManagement.SceneManager.Register("Empty", () => { });
		UnityEngine.SceneManagement.SceneManager.LoadScene("Empty");
		// Loading a scene destroys the camera and the settings object, but the managers survive.
		Assert.True(Camera.main == null && settings == null);
		Assert.True(audio != null && fade != null);
	}

	[Fact]
	public void SafeAreaPanelFollowsALeftOrBottomInset()
	{
		Display(1000, 2000);
		// On a 1000x2000 screen, a safe area from y 100 to 1900 gives anchors 0.05 and 0.95. A 100
		// px side inset gives x anchors of 0.1 and 0.9.
		Screen.safeArea = new Rect(0, 100, 1000, 1800);
		var target = Ui("Target", null).transform as RectTransform;
		Add<SafeAreaPanel>(Ui("SafeArea", null), "targetPanel", target);
		Engine.Step();
		Assert.Equal(new Vector2(0, 0.05f), target.anchorMin);
		Assert.Equal(new Vector2(1, 0.95f), target.anchorMax);
		Screen.safeArea = new Rect(0, 0, 1000, 1900);
		Engine.Step();
		Assert.Equal(new Vector2(1, 0.95f), target.anchorMax);
		Screen.safeArea = new Rect(100, 0, 800, 2000);
		Engine.Step();
		Assert.Equal(new Vector2(0.1f, 0), target.anchorMin);
		Assert.Equal(new Vector2(0.9f, 1), target.anchorMax);

		// A panel without a target only logs a warning.
		Ui("NoTarget", null, typeof(SafeAreaPanel));
		Assert.Contains("Warning:セーフエリアパネルのターゲットパネルがnullです。", logs);
	}

	[Fact]
	public void TextsAreLocalizedWhenTheLanguageIsNotJapanese()
	{
		Text Localized(int size)
		{
			var go = Ui("Text", null, typeof(Text));
			// The Japanese text is set after the localizer is added, so a component created while
			// English is active replaces it at Start on the next Step. A font size of 0 keeps the
			// original size of 14.
			Add<TextLocalizer>(go, "englishText", "Hello", "englishFontSize", size).GetComponent<Text>().text = "こんにちは";
			return go.GetComponent<Text>();
		}
		var japanese = Localized(20);
		Engine.Step();
		Application.systemLanguage = SystemLanguage.English;
		var sized = Localized(20);
		var kept = Localized(0);
		Engine.Step();
		Assert.Equal(("こんにちは", 14), (japanese.text, japanese.fontSize));
		Assert.Equal(("Hello", 20), (sized.text, sized.fontSize));
		Assert.Equal(("Hello", 14), (kept.text, kept.fontSize));

		// The share message uses the current language and an achievement rate derived from
		// MaxStageNumber (20% for stage 5).
		AppData.MaxStageNumber = 5;
		Assert.Equal("Funny Escape room game \"Hide and seek\". Achievement rate 20%", LocalizedString.Share_Message);
		Application.systemLanguage = SystemLanguage.Japanese;
		Assert.Equal("サクッと遊べるゆるーい脱出ゲーム「かくれんぼ」攻略率20%", LocalizedString.Share_Message);
	}

	[Fact]
	public void PoolFloatAndTouchHelpers()
	{
		var pool = new ObjectPool<string>();
		var parent = new GameObject("Parent").transform;
		var first = Ui("First", parent);
		var second = Ui("Second", parent);
		// Renting an empty key gives null. Only the first object returned under a key is pooled;
		// the second stays active under its parent. Renting reactivates the pooled object and
		// empties the key.
		Assert.Null(pool.Rent("a"));
		pool.Return(first, "a");
		pool.Return(second, "a");
		Assert.True(pool.hasObject("a") && !first.activeSelf && first.transform.parent == null);
		Assert.True(second.activeSelf && second.transform.parent == parent);
		Assert.Same(first, pool.Rent("a"));
		Assert.True(first.activeSelf && !pool.hasObject("a"));

		// NaN and infinities fall back to the default (0 unless given), while finite values pass
		// through.
		Assert.Equal(0f, float.NaN.GetValueOrDefault());
		Assert.Equal(5f, float.NegativeInfinity.GetValueOrDefault(5f));
		Assert.Equal(1.5f, 1.5f.GetValueOrDefault(5f));

		var eventSystem = new GameObject("EventSystem").AddComponent<EventSystem>();
		// With no touches, IsTouchingUI throws. With a touch, the result follows
		// PointerOverGameObject.
		Assert.Throws<ArgumentException>(() => eventSystem.IsTouchingUI());
		Input.Touches.Add(new Touch { fingerId = 0 });
		Assert.False(eventSystem.IsTouchingUI());
		eventSystem.PointerOverGameObject = true;
		Assert.True(eventSystem.IsTouchingUI());
	}
}
