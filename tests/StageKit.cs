// Test helpers for stage scenes: a GameScene as Unity would load it (managers, dialogs, folder, rooms), its parts, and taps, drags and waits.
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
	public GameScene Scene; public Transform Canvas, Panel, Prefabs; public GameObject[] Slots; public GameSceneDialogPrefabs Dialogs;
	public T As<T>() where T : GameScene { return (T)Scene; }
}

/// <summary>A listener to wire in the inspector's way (persistent listeners need an object): counts its calls.</summary>
public class Probe : MonoBehaviour
{
	public int Count;
	public void Hit() { Count++; }
	public void Hit<T>(T _) { Count++; }
	public static Probe New() { return new GameObject("Probe").AddComponent<Probe>(); }
}

public static class StageKit
{
	/// <summary>Builds day's stage at once: main camera with T, the managers and save data (as the title loads them) if none yet, dialog prefabs (GameClearDialog, GameOverDialog, GetItemDialog, HowToDialog, HintDialog; MenuDialog for rooms), a Canvas with GamePanel and an ItemFolder of `slots` slots at y -500. Frames not run.</summary>
	public static Stage Build<T>(int day = 1, int slots = 4) where T : GameScene
	{
		AppData.StageNumber = day;
		var camera = MainCamera();
		if (!UnityEngine.Object.FindObjectOfType<FadeManager>()) { AppData.LoadGameData(); TitleHost.Managers(); }
		var s = new Stage { Prefabs = PrefabHolder(), Canvas = Ui("Canvas", null).transform };
		s.Panel = Ui("GamePanel", s.Canvas).transform;
		var folder = Ui("ItemFolder", s.Canvas);
		folder.transform.localPosition = new Vector3(0, -500);
		s.Slots = Enumerable.Range(0, slots).Select(i => At(Ui("Slot" + i, folder.transform), -300 + 150 * i, 0)).ToArray();
		s.Dialogs = ScriptableObject.CreateInstance<GameSceneDialogPrefabs>();
		var hint = Ui("HintDialog", s.Prefabs);
		var getItem = Ui("GetItemDialog", s.Prefabs);
		Set(s.Dialogs, "gameClearDialogPrefab", ResultDialog("GameClearDialog", s.Prefabs), "gameOverDialogPrefab", ResultDialog("GameOverDialog", s.Prefabs),
			"getItemDialogPrefab", getItem, "howToDialogPrefab", TitleHost.HowToDialogPrefab(s.Prefabs), "hintDialogPrefab", hint);
		Button("CloseButton", hint.transform, Add<HintDialog>(hint, "hintMessage", Ui("Message", hint.transform, typeof(Text)).GetComponent<Text>()).OnTouchCloseButton);
		Button("CloseButton", getItem.transform, Add<GetItemDialog>(getItem, "itemImage", Ui("Item", getItem.transform, typeof(Image)).GetComponent<Image>()).OnTouchCloseButton);
		s.Scene = Add<T>(camera.gameObject, "itemFolder", Add<ItemFolder>(folder, "itemList", s.Slots.ToList()), "dialogPrefabs", s.Dialogs);
		return s;
	}

	/// <summary>Registers "GameScene{day}" (build, then setup) in the build settings and loads it, so replay and next-day loads rebuild it.</summary>
	public static Stage Load<T>(int day, Action<Stage> setup = null) where T : GameScene
	{
		Stage stage = null;
		UnityEngine.SceneManagement.SceneManager.Register("GameScene" + day, () => { stage = Build<T>(day); setup?.Invoke(stage); });
		UnityEngine.SceneManagement.SceneManager.LoadScene("GameScene" + day);
		return stage;
	}

	/// <summary>A result dialog prefab (GameResultDialog): stage text, player/demon images, win/lose sprites, one faded part and the five result buttons.</summary>
	public static GameObject ResultDialog(string name, Transform prefabs)
	{
		var d = Ui(name, prefabs);
		Image Img(string n) => Ui(n, d.transform, typeof(Image)).GetComponent<Image>();
		var r = Add<GameResultDialog>(d, "stageNumberText", Ui("StageNumber", d.transform, typeof(Text)).GetComponent<Text>(), "playerImage", Img("Player"), "demonImage", Img("Demon"),
			"manWinSprite", Sprite("ManWin"), "manLoseSprite", Sprite("ManLose"), "womanWinSprite", Sprite("WomanWin"), "womanLoseSprite", Sprite("WomanLose"),
			"partsList", new List<CanvasGroup> { Ui("Parts", d.transform, typeof(CanvasGroup)).GetComponent<CanvasGroup>() });
		Button("NextButton", d.transform, r.OnClickNextButton); Button("ReplayButton", d.transform, r.OnClikcReplayButton);
		Button("TopButton", d.transform, r.OnClickTopButton); Button("StageButton", d.transform, r.OnClickStageButton); Button("EndingButton", d.transform, r.OnClickEndingButton);
		return d;
	}

	/// <summary>Places a UI object at local (x, y) and returns it.</summary>
	public static GameObject At(GameObject go, float x, float y) { go.transform.localPosition = new Vector3(x, y); return go; }

	/// <summary>An image object at (x, y) under parent, its sprite named after it.</summary>
	public static GameObject Pic(string name, Transform parent, float x = 0, float y = 0)
	{
		var go = At(Ui(name, parent, typeof(Image)), x, y);
		go.GetComponent<Image>().sprite = Sprite(name);
		return go;
	}

	/// <summary>A box (Box, PlayerBox, MoveableBox, AngryManBox) showing its closed sprite; opens to sprite "Opened{name}"; contents may be null. Extra fields by name.</summary>
	public static T Box<T>(string name, Transform parent, GameObject contents, params object[] fields) where T : Box
	{
		var go = Pic(name, parent);
		return Set(Add<T>(go, "boxImage", go.GetComponent<Image>(), "opendBoxSprite", Sprite("Opened" + name), "contents", contents), fields);
	}

	/// <summary>An item of a kind (ItemBase, EventItem, ShakeItem, FlexibleClickAreaItem) at (x, y): image, 80x80 BoxCollider2D, Rigidbody2D. Extra fields by name.</summary>
	public static T Item<T>(string name, Transform parent, ItemBase.ItemKind kind, float x, float y, params object[] fields) where T : ItemBase
	{
		var go = Pic(name, parent, x, y);
		var collider = go.AddComponent<BoxCollider2D>();
		collider.size = new Vector2(80, 80);
		go.AddComponent<Rigidbody2D>();
		return Set(Add<T>(go, "currentItemKind", kind, "itemCollider", collider), fields);
	}

	/// <summary>A tray (ItemTrayBase, AngryMan, MonsterBox) for a kind at (x, y) with a 160x160 BoxCollider2D; onPut / onTouch wired as persistent listeners (methods of objects, e.g. Probe.New().Hit or the scene's). Extra fields by name.</summary>
	public static T Tray<T>(string name, Transform parent, ItemBase.ItemKind kind, float x, float y, UnityAction onPut = null, UnityAction onTouch = null, params object[] fields) where T : ItemTrayBase
	{
		var go = Pic(name, parent, x, y);
		go.AddComponent<BoxCollider2D>().size = new Vector2(160, 160);
		var tray = Add<T>(go, "canPutItemKind", kind);
		if (onPut != null) UnityEventTools.AddPersistentListener(Get<UnityEvent>(tray, "itemPutEvent"), onPut);
		if (onTouch != null) UnityEventTools.AddPersistentListener(Get<UnityEvent>(tray, "touchEvent"), onTouch);
		return Set(tray, fields);
	}

	/// <summary>The friend to catch: image "Player", lose sprite "PlayerLose", kind and canCatch; optional animator clips (e.g. Anim("Jump", 1)).</summary>
	public static global::Player Player(Transform parent, global::Player.PlayerKind kind = global::Player.PlayerKind.woman, bool canCatch = true, params AnimationClip[] clips)
	{
		var go = Pic("Player", parent);
		if (clips.Length > 0) Animator(go, clips);
		return Add<global::Player>(go, "currentPlayerKind", kind, "loseSprite", Sprite("PlayerLose"), "playerImage", go.GetComponent<Image>(), "canCatch", canCatch);
	}

	/// <summary>Rooms: ChangeRoom on the canvas sliding GamePanel, RightButton / LeftButton (left hidden), RightRoom / LeftRoom still images (hidden), MenuButton and a MenuDialog prefab with Replay/Quit/HowTo/Hint/Close buttons.</summary>
	public static ChangeRoom Rooms(Stage s)
	{
		var menu = Ui("MenuDialog", s.Prefabs);
		var m = menu.AddComponent<MenuDialog>();
		Button("ReplayButton", menu.transform, m.OnClickReplayButton); Button("QuitButton", menu.transform, m.OnClickQuitButton);
		Button("HowToButton", menu.transform, m.OnClickHowToButton); Button("HintButton", menu.transform, m.OnClickHintButton); Button("CloseButton", menu.transform, m.OnTouchCloseButton);
		var right = Pic("RightRoom", s.Canvas); var left = Pic("LeftRoom", s.Canvas);
		right.SetActive(false); left.SetActive(false);
		var rooms = s.Canvas.gameObject.AddComponent<ChangeRoom>();
		var rb = Button("RightButton", s.Canvas, rooms.OnClickRightButton).gameObject; var lb = Button("LeftButton", s.Canvas, rooms.OnClickLeftButton).gameObject;
		Button("MenuButton", s.Canvas, rooms.OnClickMenuButton);
		lb.SetActive(false);
		return Set(rooms, "gamePanelRect", s.Panel.GetComponent<RectTransform>(), "rightButton", rb, "leftButton", lb, "rightRoom", right, "leftRoom", left, "menuDialogBase", menu);
	}

	static PointerEventData Data(Vector2 at, Vector2 press, Vector2 delta = default) { return new PointerEventData(null) { position = at, pressPosition = press, delta = delta }; }

	/// <summary>A finger down on the object (at its world position).</summary>
	public static void Down(Component c) { ExecuteEvents.Execute(c.gameObject, Data(c.transform.position, c.transform.position), ExecuteEvents.pointerDownHandler); }

	/// <summary>A tap: pointer down, up and click on the object.</summary>
	public static void Tap(Component c)
	{
		Down(c);
		ExecuteEvents.Execute(c.gameObject, Data(c.transform.position, c.transform.position), ExecuteEvents.pointerUpHandler);
		ExecuteEvents.Execute(c.gameObject, Data(c.transform.position, c.transform.position), ExecuteEvents.pointerClickHandler);
	}

	/// <summary>Drags c (no pointer down) through world points, one frame after each so triggers fire; press and deltas follow the path. endDrag: send OnEndDrag at the last point.</summary>
	public static void Drag(Component c, bool endDrag, params Vector2[] points)
	{
		Vector2 press = c.transform.position, last = press;
		foreach (var p in points)
		{
			ExecuteEvents.Execute(c.gameObject, Data(p, press, p - last), ExecuteEvents.dragHandler);
			last = p;
			Engine.Step(1);
		}
		if (endDrag) ExecuteEvents.Execute(c.gameObject, Data(last, press), ExecuteEvents.endDragHandler);
	}

	/// <summary>A held item put on a tray: tap, drag onto the tray, end drag, then 0.5 s for it to slide or fade.</summary>
	public static void DragOnto(ItemBase item, Component tray)
	{
		Down(item);
		Drag(item, true, tray.transform.position);
		Engine.RunFor(0.5f);
	}

	/// <summary>Picks an item up: tap it, wait for the get-item dialog, close it.</summary>
	public static void PickUp(ItemBase item)
	{
		Tap(item);
		Press(WaitDialog("GetItemDialog"), "CloseButton");
		Engine.Step(1);
	}

	/// <summary>The dialog shown in FadeManager's dialog panel whose name starts with name (clones: "GetItemDialog(Clone)"), or null.</summary>
	public static GameObject Dialog(string name)
	{
		var panel = Get<Image>(FadeManager.Instance, "dialogPanel").transform;
		if (!panel.gameObject.activeInHierarchy) return null;
		foreach (Transform child in panel) if (child && child.gameObject.activeSelf && child.name.StartsWith(name)) return child.gameObject;
		return null;
	}

	/// <summary>Runs frames until the named dialog shows (at most maxSeconds) and returns it, else null.</summary>
	public static GameObject WaitDialog(string name, float maxSeconds = 10f)
	{
		Engine.RunUntil(() => Dialog(name) != null, maxSeconds);
		return Dialog(name);
	}

	/// <summary>Clicks the named button under the object.</summary>
	public static void Press(GameObject root, string button)
	{
		var b = root.GetComponentsInChildren<Button>(true).First(x => x.name == button);
		ExecuteEvents.Execute(b.gameObject, Data(Vector2.zero, Vector2.zero), ExecuteEvents.pointerClickHandler);
	}

	/// <summary>Names of the one-shot sounds played so far (sound effects: "seWin", "seLose", "seButton").</summary>
	public static string[] Se() { return UnityEngine.Object.FindObjectsOfType<AudioSource>().SelectMany(a => a.OneShots).Select(k => k.Key.name).ToArray(); }
}
