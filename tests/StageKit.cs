// Test helpers for stage scenes: a GameScene as Unity loads it, its parts; taps, drags, waits.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEditor.Events;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using static Builders;

public class Stage
{
	public GameScene Scene; public Transform Canvas, Panel, Prefabs; public GameObject[] Slots;
	public T As<T>() where T : GameScene { return (T)Scene; }
}

/// <summary>Counts calls; a target for persistent (inspector) listeners, which need an object.</summary>
public class Probe : MonoBehaviour
{
	public int Count;
	public void Hit() { Count++; }
	public void Hit<T>(T _) { Count++; }
	public static Probe New() { return new GameObject("Probe").AddComponent<Probe>(); }
}

public static class StageKit
{
	/// <summary>Day's stage, no frame run: camera with T; managers and save data if none (as after the title); dialog prefabs
	/// GameClear/GameOver/GetItem (itemImage)/HowTo/HintDialog; Canvas with GamePanel and ItemFolder (slots at y -500).</summary>
	public static Stage Build<T>(int day = 1, int slots = 4) where T : GameScene
	{
		AppData.StageNumber = day;
		var camera = MainCamera();
		if (!UnityEngine.Object.FindObjectOfType<FadeManager>()) { AppData.LoadGameData(); TitleHost.Managers(); }
		var s = new Stage { Prefabs = PrefabHolder(), Canvas = Ui("Canvas", null).transform };
		var dialogs = ScriptableObject.CreateInstance<GameSceneDialogPrefabs>();
		s.Panel = Ui("GamePanel", s.Canvas).transform;
		var folder = At(Ui("ItemFolder", s.Canvas), 0, -500);
		s.Slots = Enumerable.Range(0, slots).Select(i => At(Ui("Slot" + i, folder.transform), -300 + 150 * i, 0)).ToArray();
		GameObject Dialog<D>(string name, string field, Type part) where D : DialogBase
		{
			var d = Ui(name, s.Prefabs);
			Button("CloseButton", d.transform, Add<D>(d, field, Ui(field, d.transform, part).GetComponent(part)).OnTouchCloseButton);
			return d;
		}
		Set(dialogs, "gameClearDialogPrefab", ResultDialog("GameClearDialog", s.Prefabs), "gameOverDialogPrefab", ResultDialog("GameOverDialog", s.Prefabs),
			"getItemDialogPrefab", Dialog<GetItemDialog>("GetItemDialog", "itemImage", typeof(Image)), "howToDialogPrefab", TitleHost.HowToDialogPrefab(s.Prefabs),
			"hintDialogPrefab", Dialog<HintDialog>("HintDialog", "hintMessage", typeof(Text)));
		s.Scene = Add<T>(camera.gameObject, "itemFolder", Add<ItemFolder>(folder, "itemList", s.Slots.ToList()), "dialogPrefabs", dialogs);
		return s;
	}

	/// <summary>Registers "GameScene{day}" (Build, setup) and loads it: replays build it again.</summary>
	public static Stage Load<T>(int day, Action<Stage> setup = null) where T : GameScene
	{
		Stage stage = null; UnityEngine.SceneManagement.SceneManager.Register("GameScene" + day, () => { stage = Build<T>(day); setup?.Invoke(stage); });
		UnityEngine.SceneManagement.SceneManager.LoadScene("GameScene" + day);
		return stage;
	}

	/// <summary>GameResultDialog prefab: StageNumber, Player, Demon, sprites ManWin..WomanLose, Parts, Next/Replay/Top/Stage/EndingButton.</summary>
	public static GameObject ResultDialog(string name, Transform prefabs)
	{
		var d = Ui(name, prefabs);
		Component Part(string n, Type t) => Ui(n, d.transform, t).GetComponent(t);
		var r = Add<GameResultDialog>(d, "stageNumberText", Part("StageNumber", typeof(Text)), "playerImage", Part("Player", typeof(Image)), "demonImage", Part("Demon", typeof(Image)),
			"manWinSprite", Sprite("ManWin"), "manLoseSprite", Sprite("ManLose"), "womanWinSprite", Sprite("WomanWin"), "womanLoseSprite", Sprite("WomanLose"),
			"partsList", new List<CanvasGroup> { (CanvasGroup)Part("Parts", typeof(CanvasGroup)) });
		foreach (var (n, a) in new (string, UnityAction)[] { ("Next", r.OnClickNextButton), ("Replay", r.OnClikcReplayButton), ("Top", r.OnClickTopButton), ("Stage", r.OnClickStageButton), ("Ending", r.OnClickEndingButton) })
			Button(n + "Button", d.transform, a);
		return d;
	}

	/// <summary>Places go at local (x, y).</summary>
	public static GameObject At(GameObject go, float x, float y) { go.transform.localPosition = new Vector3(x, y); return go; }

	/// <summary>An Image at (x, y), sprite named as it.</summary>
	public static GameObject Pic(string name, Transform parent, float x = 0, float y = 0)
	{
		var go = At(Ui(name, parent, typeof(Image)), x, y);
		go.GetComponent<Image>().sprite = Sprite(name);
		return go;
	}

	/// <summary>A Box (or subclass), opened sprite "Opened{name}", contents may be null; more fields by name.</summary>
	public static T Box<T>(string name, Transform parent, GameObject contents, params object[] fields) where T : Box
	{
		var go = Pic(name, parent);
		return Set(Add<T>(go, "boxImage", go.GetComponent<Image>(), "opendBoxSprite", Sprite("Opened" + name), "contents", contents), fields);
	}

	/// <summary>An item of a kind at (x, y): 80x80 BoxCollider2D, Rigidbody2D; more fields by name.</summary>
	public static T Item<T>(string name, Transform parent, ItemBase.ItemKind kind, float x, float y, params object[] fields) where T : ItemBase
	{
		var go = Pic(name, parent, x, y);
		var collider = go.AddComponent<BoxCollider2D>(); collider.size = new Vector2(80, 80); go.AddComponent<Rigidbody2D>();
		return Set(Add<T>(go, "currentItemKind", kind, "itemCollider", collider), fields);
	}

	/// <summary>A tray for a kind at (x, y), 160x160 BoxCollider2D; onPut / onTouch persistent (an object's method: the scene's, a Probe's).</summary>
	public static T Tray<T>(string name, Transform parent, ItemBase.ItemKind kind, float x, float y, UnityAction onPut = null, UnityAction onTouch = null, params object[] fields) where T : ItemTrayBase
	{
		var go = Pic(name, parent, x, y);
		go.AddComponent<BoxCollider2D>().size = new Vector2(160, 160);
		var tray = Add<T>(go, "canPutItemKind", kind);
		if (onPut != null) Wire(tray, "itemPutEvent", onPut);
		if (onTouch != null) Wire(tray, "touchEvent", onTouch);
		return Set(tray, fields);
	}

	/// <summary>The friend "Player", lose sprite "PlayerLose"; optional animator clips.</summary>
	public static global::Player Player(Transform parent, global::Player.PlayerKind kind = global::Player.PlayerKind.woman, bool canCatch = true, params AnimationClip[] clips)
	{
		var go = Pic("Player", parent);
		if (clips.Length > 0) Animator(go, clips);
		return Add<global::Player>(go, "currentPlayerKind", kind, "loseSprite", Sprite("PlayerLose"), "playerImage", go.GetComponent<Image>(), "canCatch", canCatch);
	}

	/// <summary>ChangeRoom on Canvas sliding GamePanel: Right/LeftButton, Right/LeftRoom, MenuButton (left ones hidden); MenuDialog prefab, Replay/Quit/HowTo/Hint/CloseButton.</summary>
	public static ChangeRoom Rooms(Stage s)
	{
		var menu = Ui("MenuDialog", s.Prefabs);
		var m = menu.AddComponent<MenuDialog>();
		foreach (var (n, a) in new (string, UnityAction)[] { ("Replay", m.OnClickReplayButton), ("Quit", m.OnClickQuitButton), ("HowTo", m.OnClickHowToButton), ("Hint", m.OnClickHintButton), ("Close", m.OnTouchCloseButton) })
			Button(n + "Button", menu.transform, a);
		var right = Pic("RightRoom", s.Canvas); var left = Pic("LeftRoom", s.Canvas);
		var rooms = s.Canvas.gameObject.AddComponent<ChangeRoom>();
		var rb = Button("RightButton", s.Canvas, rooms.OnClickRightButton).gameObject; var lb = Button("LeftButton", s.Canvas, rooms.OnClickLeftButton).gameObject;
		Button("MenuButton", s.Canvas, rooms.OnClickMenuButton);
		right.SetActive(false); left.SetActive(false); lb.SetActive(false);
		return Set(rooms, "gamePanelRect", s.Panel.GetComponent<RectTransform>(), "rightButton", rb, "leftButton", lb, "rightRoom", right, "leftRoom", left, "menuDialogBase", menu);
	}

	/// <summary>The named object under root, inactive ones too.</summary>
	public static GameObject Find(Component root, string name) { return root.GetComponentsInChildren<Transform>(true).First(t => t.name == name).gameObject; }

	static void Send<H>(Component c, ExecuteEvents.EventFunction<H> f, Vector2? at = null, Vector2 delta = default, Vector2? press = null) where H : IEventSystemHandler
	{
		Vector2 here = c.transform.position;
		ExecuteEvents.Execute(c.gameObject, new PointerEventData(null) { position = at ?? here, pressPosition = press ?? here, delta = delta }, f);
	}

	/// <summary>Finger down on c, at its world position.</summary>
	public static void Down(Component c) { Send(c, ExecuteEvents.pointerDownHandler); }

	/// <summary>Finger up from c.</summary>
	public static void Up(Component c) { Send(c, ExecuteEvents.pointerUpHandler); }

	/// <summary>A tap: pointer down, up and click.</summary>
	public static void Tap(Component c) { Down(c); Up(c); Send(c, ExecuteEvents.pointerClickHandler); }

	/// <summary>Drags c (no down) through world points, a frame after each (triggers); endDrag: OnEndDrag at the end.</summary>
	public static void Drag(Component c, bool endDrag, params Vector2[] points)
	{
		Vector2 press = c.transform.position, last = press;
		foreach (var p in points)
		{
			Send(c, ExecuteEvents.dragHandler, p, p - last, press);
			last = p;
			Engine.Step(1);
		}
		if (endDrag) Send(c, ExecuteEvents.endDragHandler, last, default, press);
	}

	/// <summary>A held item onto a tray: down, drag, end drag, 0.5 s.</summary>
	public static void DragOnto(ItemBase item, Component tray) { Down(item); Drag(item, true, tray.transform.position); Engine.RunFor(0.5f); }

	/// <summary>Tap an item, close its get-item dialog.</summary>
	public static void PickUp(ItemBase item) { Tap(item); Press(WaitDialog("GetItemDialog"), "CloseButton"); Engine.Step(1); }

	/// <summary>The shown dialog whose name starts with name (its clone), or null.</summary>
	public static GameObject Dialog(string name)
	{
		var panel = Get<Image>(FadeManager.Instance, "dialogPanel").transform;
		if (!panel.gameObject.activeInHierarchy) return null;
		return panel.Cast<Transform>().Where(t => t && t.gameObject.activeSelf && t.name.StartsWith(name)).Select(t => t.gameObject).FirstOrDefault();
	}

	/// <summary>Runs until the named dialog shows; it or null.</summary>
	public static GameObject WaitDialog(string name, float maxSeconds = 10f) { Engine.RunUntil(() => Dialog(name) != null, maxSeconds); return Dialog(name); }

	/// <summary>Clicks the named button under root.</summary>
	public static void Press(GameObject root, string button) { Tap(Find(root.transform, button).transform); }

	/// <summary>One-shot sounds played so far ("seWin"...).</summary>
	public static string[] Se() { return UnityEngine.Object.FindObjectsOfType<AudioSource>().SelectMany(a => a.OneShots).Select(k => k.Key.name).ToArray(); }
}
