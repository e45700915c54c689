// The host's part for the title: the scene as Unity would load it, and the persistent managers it carries.
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.UI;
using static Builders;

public static class TitleHost
{
	/// <summary>The managers' root, kept with DontDestroyOnLoad: fade, audio, scene loading, native plugins.</summary>
	public static GameObject Managers()
	{
		var root = new GameObject("Managers");
		root.SetActive(false);
		root.AddComponent<DontDestroyOnLoadObject>();

		var fade = Ui("FadeManager", root.transform);
		var touchGuard = Ui("TouchGuard", fade.transform, typeof(Image));
		touchGuard.SetActive(false);
		var dialogPanel = Ui("DialogPanel", fade.transform, typeof(Image), typeof(CanvasGroup));
		dialogPanel.GetComponent<Image>().color = new Color(0f, 0f, 0f, 0.5f);
		dialogPanel.SetActive(false);
		var fadeCanvas = Ui("FadeCanvas", fade.transform, typeof(CanvasGroup));
		fadeCanvas.SetActive(false);
		var fadeAnimator = Animator(fadeCanvas, Anim("FadeIn", 0.5f, "0.5:OnFinishedFadeIn"), Anim("FadeOut", 0.5f, "0.5:OnFinidhedFadeOut"));
		var dialogAnimator = Ui("DialogAnimator", fade.transform).AddComponent<Animator>();
		var fadeManager = Add<FadeManager>(fade, "touchGurdPanel", touchGuard.GetComponent<Image>(), "dialogPanel", dialogPanel.GetComponent<Image>(),
			"dialogCanvasGroup", dialogPanel.GetComponent<CanvasGroup>(), "fadeCanvasGroup", fadeCanvas.GetComponent<CanvasGroup>(),
			"fadeAnimator", fadeAnimator, "dialogAnimator", dialogAnimator);
		var fadeEvents = fadeCanvas.AddComponent<FadeAnimeFinidhedEvent>();
		Wire(fadeEvents, "onFinishedFadeInEvent", fadeManager.OnFinishedFadeIn);
		Wire(fadeEvents, "onFinishedFadeOutEvent", fadeManager.OnFinishedFadeOut);

		var audio = new GameObject("AudioManager");
		audio.transform.SetParent(root.transform);
		var data = ScriptableObject.CreateInstance<AudioData>();
		foreach (var name in new[] { "bgmSka", "bgmHiphop", "bgmPop", "bgmReggae", "bgmMain", "bgmSub" }) Set(data, name, Clip(name, 90f));
		foreach (var name in new[] { "seWin", "seLose", "seButton" }) Set(data, name, Clip(name, 1f));
		var players = new AudioPlayer[3];
		for (int i = 0; i < 3; i++)
		{
			var player = new GameObject(new[] { "Bgm", "Se", "Voice" }[i]);
			player.transform.SetParent(audio.transform);
			players[i] = player.AddComponent<AudioPlayer>();
		}
		Add<AudioManager>(audio, "audioData", data, "bgmPlayer", players[0], "sePlayer", players[1], "voicePlayer", players[2],
			"audioGroupBgm", new AudioMixerGroup { name = "BGM" }, "audioGroupSe", new AudioMixerGroup { name = "SE" }, "audioGroupVoice", new AudioMixerGroup { name = "Voice" });

		new GameObject("SceneManager").AddComponent<CalnoTra.SceneManager>().transform.SetParent(root.transform);
		new GameObject("NativePlugins").AddComponent<NativePlugins>().transform.SetParent(root.transform);
		root.SetActive(true);
		return root;
	}

	/// <summary>The title scene: its camera with TitleScene, the sound and how-to buttons, the panels and the dialog prefabs.</summary>
	public static TitleScene Title()
	{
		var camera = MainCamera();
		Managers();
		var prefabs = PrefabHolder();
		var canvas = Ui("Canvas", null);
		var title = camera.gameObject.AddComponent<TitleScene>();

		var images = ScriptableObject.CreateInstance<SoundButtonImage>();
		Set(images, "soundOnImage", Sprite("SoundOn"), "soundOffImage", Sprite("SoundOff"));
		var soundButton = Ui("SoundButton", canvas.transform, typeof(Image), typeof(Button));
		var sound = Add<SoundButton>(soundButton, "images", images, "image", soundButton.GetComponent<Image>());
		UnityEditor.Events.UnityEventTools.AddPersistentListener(soundButton.GetComponent<Button>().onClick, sound.OnClick);
		Button("HowToButton", canvas.transform, title.OnClickHowToButton);

		var panel = Ui("TitlePanel", canvas.transform);
		var changePanel = Add<ChangePanel>(canvas, "gamePanelRect", panel.GetComponent<RectTransform>(), "titleScene", title);
		Button("StartButton", panel.transform, changePanel.OnClickStartButton);
		Button("BackToTitleButton", panel.transform, changePanel.OnClickTitleButton);

		Set(title, "soundButton", sound, "howToDialogBase", HowToDialogPrefab(prefabs), "reviewDialog", ReviewDialogPrefab(prefabs));
		return title;
	}

	public static GameObject ReviewDialogPrefab(Transform prefabs)
	{
		var dialog = Ui("ReviewDialog", prefabs);
		var review = dialog.AddComponent<ReviewDialog>();
		Button("OkButton", dialog.transform, review.OnClickOkButton);
		Button("CloseButton", dialog.transform, review.OnTouchCloseButton);
		return dialog;
	}

	/// <summary>
	/// The how-to tutorial: the finger's clips end with OnFinishedAnimation (the tap on the closet
	/// half-way too), relayed by AnimationFinishedEvent to the listeners wired in the inspector.
	/// </summary>
	public static GameObject HowToDialogPrefab(Transform prefabs)
	{
		var dialog = Ui("HowToDialog", prefabs);
		var howTo = dialog.AddComponent<HowToDialog>();
		var finger = Ui("Finger", dialog.transform);
		var finger2 = Ui("Finger2", dialog.transform);
		finger2.SetActive(false);
		var item = Ui("Item", dialog.transform);
		var fingerEvents = finger.AddComponent<AnimationFinishedEvent>();
		Wire(fingerEvents, "onFinishedAnimationEvent", howTo.OnTapCloset);
		Wire(item.AddComponent<AnimationFinishedEvent>(), "onFinishedAnimationEvent", howTo.OnFinishedDragItem);
		Wire(finger2.AddComponent<AnimationFinishedEvent>(), "onFinishedAnimationEvent", howTo.OnFinishedPutItem);
		var hint = Ui("HintText", dialog.transform, typeof(Text));
		var changeRoom = Ui("ChangeRoomText", dialog.transform, typeof(Text));
		hint.SetActive(false);
		changeRoom.SetActive(false);
		Set(howTo,
			"fingerAnimator", Animator(finger, Anim("TapCloset", 1f, "0.5:OnFinishedAnimation", "1:OnFinishedAnimation"), Anim("TapItem", 1f, "1:OnFinishedAnimation")),
			"itemAnimator", Animator(item, Anim("MoveItem", 1f, "1:OnFinishedAnimation")),
			"finger2Animator", Animator(finger2, Anim("BackToBasePosition", 1f, "1:OnFinishedAnimation")),
			"messageText", Ui("MessageText", dialog.transform, typeof(Text)).GetComponent<Text>(),
			"hintText", hint.GetComponent<Text>(), "changeRoomText", changeRoom.GetComponent<Text>(),
			"closet", Ui("Closet", dialog.transform, typeof(Image)).GetComponent<Image>(),
			"openedClosetImage", Sprite("OpenedCloset"), "animationEvent", fingerEvents);
		return dialog;
	}

	/// <summary>A launch: the world starts empty and the player loads the first scene.</summary>
	public static TitleScene Launch()
	{
		Engine.Reset();
		UnityEngine.SceneManagement.SceneManager.Register("TitleScene", () => Title());
		UnityEngine.SceneManagement.SceneManager.LoadScene("TitleScene");
		return Object.FindObjectOfType<TitleScene>();
	}
}
