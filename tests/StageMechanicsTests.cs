// Stage mechanics: boxes, items and trays, rooms, catching the friend, clear and failure, Pool.
using System.Diagnostics;
using System.Threading;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using Xunit;
using static Builders;
using static StageKit;
using Kind = ItemBase.ItemKind;

public class StageMechanicsTests : World
{
	/// <summary>
	/// Reads the sprite name from the Image on the component's own object or, when part is given,
	/// on the child found under that name, so the asserts compare pictures by name.
	/// </summary>
	static string SpriteOf(Component c, string part = null) { return (part == null ? c.gameObject : Find(c, part)).GetComponent<Image>().sprite.name; }

	/// <summary>
	/// Builds a picture and deactivates it at once, so a test can tell that a box or a failure
	/// revealed it by reading activeSelf.
	/// </summary>
	static GameObject Hidden(string name, Transform parent) { var go = Pic(name, parent); go.SetActive(false); return go; }

	/// <summary>
	/// Stretches the clear animation to 2 seconds so the catching test can sample either side of
	/// it: at 1.9 s the friend must still show "Player", and at 2.1 s "PlayerLose".
	/// </summary>
	class SlowClear : GameScene { public override float DemonClearAnimation() { return 2f; } }

	[Fact]
	public void BoxOpensOnceAndOnlyWhenTouchable()
	{
		var s = Build<GameScene>();
		var inside = Hidden("Inside", s.Panel);
		// The box starts untouchable, so the first tap must leave the "Closet" sprite in place.
		var box = Box<Box>("Closet", s.Panel, inside, "canTouch", false);
		Tap(box);
		Assert.Equal("Closet", SpriteOf(box));
		box.CanTouch = true;
		Tap(box);
		Assert.Equal("OpenedCloset", SpriteOf(box));
		Assert.True(inside.activeSelf);
		// The content is hidden by hand after the box opens; the third tap must not show it again,
		// which proves the box opens only once.
		inside.SetActive(false);
		Tap(box);
		Assert.False(inside.activeSelf);
	}

	[Fact]
	public void PlayerBoxCracksOnTheFirstTapAndOpensAfterItsCount()
	{
		var s = Build<GameScene>();
		var inside = Hidden("Inside", s.Panel);
		var box = Box<PlayerBox>("Egg", s.Panel, inside, "openTouchCount", 2, "crackBoxSprite", Sprite("Crack"));
		// With openTouchCount 2, the first two taps only crack the egg; the third tap opens it and
		// shows what is inside.
		Tap(box); Tap(box);
		Assert.Equal("Crack", SpriteOf(box));
		Assert.False(inside.activeSelf);
		Tap(box);
		Assert.Equal("OpenedEgg", SpriteOf(box));
		Assert.True(inside.activeSelf);
	}

	[Fact]
	public void MoveableBoxMovesOnlyItsWayPastTheThresholdAndFinishesOnce()
	{
		var s = Build<GameScene>();
		// The threshold is 10 and only downward moves are allowed, so the drag below must end at x
		// = 0 even though the path moves 50 sideways.
		var box = Box<MoveableBox>("Fridge", s.Panel, null, "canDrag", true, "canMoveThreshold", 10f, "canMoveDown", true, "canDragDistance", 100f);
		int finished = 0;
		box.OnFinishedDragEvent.AddListener(() => finished++);
		Engine.Step(1);
		// A move of (3, -3) stays under the threshold of 10, so the box must not move at all.
		Drag(box, false, new Vector2(3, -3));
		Assert.Equal(Vector3.zero, box.transform.position);
		// The pull goes down to -300, but the box must stop at y = -150, raise the finished event
		// exactly once and turn dragging off.
		Drag(box, false, new Vector2(50, -20), new Vector2(50, -150), new Vector2(50, -200), new Vector2(50, -300));
		Assert.Equal(new Vector3(0, -150), box.transform.position);
		Assert.Equal(1, finished);
		Assert.False(box.CanDrag);
	}

	[Fact]
	public void AngryManBoxHidesTheShadowAndTheAngryManFailsTheStage()
	{
		// The stage number picks the lose picture: stage 3 expects "ManLose" here, while the stage
		// 4 monster test expects "WomanLose".
		var s = Build<GameScene>(3);
		var man = Hidden("AngryMan", s.Panel);
		var shadow = Pic("Shadow", s.Panel);
		// Both clips last 1 s. After the door is tapped, the first clip, "GetAngry", must be the
		// one playing.
		Add<AngryMan>(man, "angryManAnimator", Animator(man, Anim("GetAngry", 1f), Anim("AngryMan", 1f)));
		Tap(Box<AngryManBox>("Door", s.Panel, man, "angryManShadow", shadow));
		Assert.False(shadow.activeSelf);
		Assert.Equal("GetAngry", man.GetComponent<Animator>().CurrentClipName);
		Assert.Equal("ManLose", SpriteOf(WaitDialog("GameOverDialog").transform, "Demon"));
		// Se lists the sound effects played so far, so the failure must play "seLose" once and
		// nothing else.
		Assert.Equal(new[] { "seLose" }, Se());
		Assert.Empty(Engine.Exceptions);
	}

	[Fact]
	public void TakenItemGoesToTheFirstEmptySlotAndOntoItsTray()
	{
		var s = Build<GameScene>();
		var put = Probe.New();
		var item = Item<ItemBase>("Cola", s.Panel, Kind.Cola, 100, 100);
		int got = 0;
		item.OnGetItem.AddListener(() => got++);
		// The tray gets put.Hit as its put callback, so put.Count counts the items placed on it.
		var tray = Tray<ItemTrayBase>("Dish", s.Panel, Kind.Cola, 300, 200, put.Hit);
		// The stone lies on the drag path to the tray; the Cola must pass over it and still land
		// on the tray.
		var stone = Item<ItemBase>("Stone", s.Panel, Kind.Stone, 500, 100);
		Engine.Step(1);
		Tap(item);
		var dialog = WaitDialog("GetItemDialog");
		Assert.Equal("Cola", SpriteOf(dialog.transform, "itemImage"));
		// The item already sits in slot 0 while the dialog is open, but OnGetItem must wait until
		// the dialog is closed and one more frame has run.
		Assert.Same(s.Slots[0].transform, item.transform.parent);
		Assert.Equal(0, got);
		Press(dialog, "CloseButton");
		Engine.Step(1);
		Assert.Equal(1, got);
		Assert.True(item.gameObject.activeSelf);
		// The drag passes the stone and then the tray; the half second of run time lets the item
		// finish moving before its parent is checked.
		Down(item); Drag(item, true, stone.transform.position, tray.transform.position); Engine.RunFor(0.5f);
		Assert.Same(tray.transform, item.transform.parent);
		Assert.Equal(1, put.Count);
		Assert.Empty(Engine.Exceptions);
	}

	[Fact]
	public void ItemSlidesBackFromElsewhereAndDragsOnlyAfterATap()
	{
		var s = Build<GameScene>();
		var put = Probe.New();
		var first = Item<ItemBase>("Stone", s.Panel, Kind.Stone, 100, 100);
		var item = Item<ItemBase>("Cola", s.Panel, Kind.Cola, 200, 100);
		var tray = Tray<ItemTrayBase>("Dish", s.Panel, Kind.Fish, 300, 200, put.Hit);
		Engine.Step(1);
		// The stone takes slot 0, so the Cola must go to slot 1, the next empty slot.
		PickUp(first); PickUp(item);
		Assert.Same(s.Slots[1].transform, item.transform.parent);
		// This drag has no Down before it, so the item must stay at the origin of its slot.
		Drag(item, true, tray.transform.position);
		Assert.Equal(Vector3.zero, item.transform.localPosition);
		// The tray wants Fish and the item is Cola, so the item must slide back to slot 1 without
		// a put.
		DragOnto(item, tray);
		Assert.Same(s.Slots[1].transform, item.transform.parent);
		Assert.Equal(Vector3.zero, item.transform.localPosition);
		Assert.Equal(0, put.Count);
	}

	[Fact]
	public void EventItemTakesWrongTraysAndFadesOut()
	{
		var s = Build<GameScene>();
		var right = Probe.New();
		var wrong = Kind.None;
		var good = Item<EventItem>("Key", s.Panel, Kind.Key, 100, 100);
		var bad = Item<EventItem>("Fish", s.Panel, Kind.Fish, 200, 100);
		var tray = Tray<ItemTrayBase>("Lock", s.Panel, Kind.Key, 300, 200, right.Hit);
		// This records the kind of any wrong item dropped on the tray, so the test can check that
		// the Fish was offered.
		tray.WrongKindItemPutEvent = k => wrong = k;
		Engine.Step(1);
		PickUp(good); PickUp(bad);
		Down(bad); Drag(bad, true, good.transform.position, tray.transform.position); Engine.RunFor(0.5f);
		Assert.Equal(Kind.Fish, wrong);
		Assert.Equal(0, right.Count);
		// Unity objects compare as false once destroyed, so this checks that the wrong event item
		// was removed, just as the right one is below.
		Assert.False(bad);
		DragOnto(good, tray);
		Assert.Equal(1, right.Count);
		Assert.False(good);
	}

	[Fact]
	public void ShakeItemIsPutOnlyAfterSevenShakesOverItsTray()
	{
		var s = Build<GameScene>();
		var put = Probe.New();
		var item = Item<ShakeItem>("Cola", s.Panel, Kind.Cola, 100, 100, "shakedImageA", Sprite("A"), "shakedImageB", Sprite("B"), "shakedImageC", Sprite("C"));
		var tray = Tray<ItemTrayBase>("Bottle", s.Panel, Kind.Cola, 300, 350, put.Hit);
		Engine.Step(1);
		PickUp(item);
		Vector2 a = new Vector2(300, 200), b = new Vector2(600, 200);
		// a and b are 300 apart. This path swings between them six times and must only reach
		// sprite "A".
		Drag(item, true, a, a, b, a, b, a, b, a);
		Engine.RunFor(0.5f);
		Assert.Equal("A", SpriteOf(item));
		// Started again from a, this path swings seven times; the sprite must reach "C" and the
		// item must land on the tray once.
		Drag(item, true, a, a, b, a, b, a, b, a, b);
		Assert.Equal("C", SpriteOf(item));
		Engine.RunFor(0.5f);
		Assert.Same(tray.transform, item.transform.parent);
		Assert.Equal(1, put.Count);
	}

	[Fact]
	public void FlexibleClickAreaGoesOnTheFirstTap()
	{
		var s = Build<GameScene>();
		var area = Pic("Area", s.Panel);
		var item = Item<FlexibleClickAreaItem>("Setaria", s.Panel, Kind.Setaria, 100, 100, "flexibleClickArea", area);
		Engine.Step(1);
		PickUp(item);
		// A destroyed Unity object compares as false, so the click area must be gone after the
		// first tap while the item goes to slot 0.
		Assert.False(area);
		Assert.Same(s.Slots[0].transform, item.transform.parent);
	}

	[Fact]
	public void TrayTouchFiresOnlyWhenTouchableAndWiredInTheInspector()
	{
		var s = Build<GameScene>();
		var touched = Probe.New();
		// Only the first tray gets its touch callback through the builder. The second gets a
		// listener added at run time to the same event, and that listener must never fire.
		var tray = Tray<ItemTrayBase>("Tv", s.Panel, Kind.Video, 0, 0, null, touched.Hit);
		var unwired = Tray<ItemTrayBase>("Shelf", s.Panel, Kind.Video, 0, 0);
		int runtime = 0;
		Get<UnityEvent>(unwired, "touchEvent").AddListener(() => runtime++);
		Tap(tray); Tap(unwired);
		tray.CanTouch = false;
		// With touching off, this tap must not count, which leaves one hit from the first tap.
		Tap(tray);
		Assert.Equal(1, touched.Count);
		Assert.Equal(0, runtime);
	}

	/// <summary>
	/// Builds a Pole tray with the chest picture, its opened sprite and a hidden monster, all set
	/// by reflection. Both monster tests share it.
	/// </summary>
	static MonsterBox MonsterBox(Stage s, out GameObject monster)
	{
		monster = Hidden("Monster", s.Panel);
		var box = Tray<MonsterBox>("Chest", s.Panel, Kind.Pole, 300, 200);
		return Set(box, "boxImage", box.GetComponent<Image>(), "opendBoxSprite", Sprite("OpenedChest"), "monster", monster.AddComponent<Monster>());
	}

	[Fact]
	public void MonsterBoxOpensOnceOnATapAndTheMonsterFailsTheStage()
	{
		var s = Build<GameScene>(4);
		var box = MonsterBox(s, out var monster);
		// The second tap must not open the box again, and after three seconds only one lose sound
		// may have played.
		Tap(box); Tap(box);
		Assert.Equal("OpenedChest", SpriteOf(box));
		Assert.True(monster.activeSelf);
		Assert.Equal("WomanLose", SpriteOf(WaitDialog("GameOverDialog").transform, "Demon"));
		Engine.RunFor(3f);
		Assert.Equal(new[] { "seLose" }, Se());
	}

	[Fact]
	public void WrongItemInTheMonsterBoxFailsTheStage()
	{
		var s = Build<GameScene>();
		var box = MonsterBox(s, out var monster);
		var item = Item<EventItem>("Fish", s.Panel, Kind.Fish, 100, 100);
		Engine.Step(1);
		PickUp(item);
		// A Fish in the Pole box counts as the wrong item: it must reveal the monster and raise
		// the game-over dialog.
		DragOnto(item, box);
		Assert.True(monster.activeSelf);
		Assert.NotNull(WaitDialog("GameOverDialog"));
	}

	[Fact]
	public void RoomButtonsSlideOneRoomAndMenuPopsUp()
	{
		var s = Build<GameScene>();
		Rooms(s);
		Engine.Step(1);
		// The right button hides itself and shows the right room at once, and the touch guard
		// stays up while the panel slides.
		Press(s.Canvas.gameObject, "RightButton");
		Assert.False(Find(s.Canvas, "RightButton").activeSelf);
		Assert.True(Find(s.Canvas, "RightRoom").activeSelf);
		Assert.True(FadeManager.Instance.ShowsTouchGuard);
		Engine.RunFor(0.7f);
		// The panel slides by one screen width, 640, which World sets as the test screen's width.
		Assert.Equal(-640f, s.Panel.localPosition.x);
		Assert.True(Find(s.Canvas, "LeftButton").activeSelf);
		Assert.False(FadeManager.Instance.ShowsTouchGuard);
		Press(s.Canvas.gameObject, "LeftButton");
		Assert.True(Find(s.Canvas, "LeftRoom").activeSelf);
		Engine.RunFor(0.7f);
		Assert.Equal(0f, s.Panel.localPosition.x);
		Assert.True(Find(s.Canvas, "RightButton").activeSelf);
		// When the panel comes back to 0, the right room must be hidden again and the right button
		// shown.
		Assert.False(Find(s.Canvas, "RightRoom").activeSelf);
		Press(s.Canvas.gameObject, "MenuButton");
		Assert.NotNull(WaitDialog("MenuDialog"));
	}

	[Fact]
	public void CatchingTheFriendWaitsForTheClearAnimationThenClearsTheDay()
	{
		// Clearing stage 10 must raise the highest stage to 11, allow the review and make this the
		// first clear of the day.
		var s = Load<SlowClear>(10);
		var player = Player(s.Panel, Player.PlayerKind.man);
		Engine.Step(1);
		Tap(player);
		Engine.RunFor(1.9f);
		Assert.Equal("Player", SpriteOf(player));
		Engine.RunFor(0.2f);
		Assert.Equal("PlayerLose", SpriteOf(player));
		var dialog = WaitDialog("GameClearDialog");
		Assert.Equal(11, AppData.MaxStageNumber);
		Assert.True(AppData.CanDisplayReview);
		Assert.Equal(1, AppData.TodaysClearCount);
		Assert.Equal("ManLose", SpriteOf(dialog.transform, "Player"));
		Assert.Equal(new[] { "seButton", "seWin" }, Se());
		Assert.Empty(Engine.Exceptions);
	}

	[Fact]
	public void TappingTheFriendWhenUncatchableIsAMiss()
	{
		var s = Build<GameScene>(5);
		// With catching off, a tap must fire only the miss event; no clear dialog may appear and
		// the highest stage must stay at 1.
		var player = Player(s.Panel, canCatch: false);
		int missed = 0;
		Get<UnityEvent>(player, "onMissCatchEvent").AddListener(() => missed++);
		Engine.Step(1);
		Tap(player);
		Engine.RunFor(3f);
		Assert.Equal(1, missed);
		Assert.Null(Dialog("GameClearDialog"));
		Assert.Equal(1, AppData.MaxStageNumber);
	}

	[Fact]
	public void ReplayingDayTwentyKeepsProgressAtTheEnd()
	{
		var s = Build<GameScene20>(20);
		// The highest stage is already 21, past day 20, so replaying must leave it at 21 with the
		// achievement rate at 100.
		AppData.MaxStageNumber = 21;
		Set(s.Scene, "angryMan", Pic("AngryMan", s.Panel).GetComponent<RectTransform>(), "car", Pic("Car", s.Panel).GetComponent<Image>(),
			"boy", Pic("Boy", s.Panel).GetComponent<Image>(), "girl", Pic("Girl", s.Panel).GetComponent<Image>(),
			"findOutText", Ui("FindOut", s.Panel, typeof(Text)).GetComponent<Text>(), "completeDialogBase", ResultDialog("CompleteDialog", s.Prefabs));
		Engine.Step(1);
		s.As<GameScene20>().OnOpenKey();
		Assert.NotNull(WaitDialog("CompleteDialog"));
		Assert.Equal(21, AppData.MaxStageNumber);
		Assert.Equal(100, AppData.GetAchievementRate());
	}

	[Fact]
	public void PoolTellsATapFromALongPress()
	{
		var s = Build<GameScene>();
		var pool = Add<Pool>(Pic("Pool", s.Panel));
		int taps = 0, longs = 0;
		Get<UnityEvent>(pool, "OnTouchPool").AddListener(() => taps++);
		Get<UnityEvent>(pool, "OnLongTouchPool").AddListener(() => longs++);
		Engine.Step(1);
		// A plain tap must count as a tap only, even after two seconds of run time.
		Tap(pool);
		Engine.RunFor(2f);
		Assert.Equal((1, 0), (taps, longs));
		// The press is timed by the wall clock as well as game time: hold both for a second.
		var held = Stopwatch.StartNew();
		Down(pool);
		Engine.RunFor(1.1f);
		// Sleeps only for the part of 1100 ms that the frames have not already used; Max keeps the
		// sleep from going negative when the frames took longer.
		Thread.Sleep(System.Math.Max(0, 1100 - (int)held.ElapsedMilliseconds));
		Up(pool);
		Engine.Step(1);
		Assert.Equal((1, 1), (taps, longs));
		Assert.Empty(Engine.Exceptions);
	}
}
