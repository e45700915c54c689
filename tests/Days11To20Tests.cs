// Days 11 to 20: each stage's own rules, played through its items, trays and clips to its clear and to its failure.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Threading;
using UnityEditor.Events;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;
using static Builders;
using static StageKit;
using Kind = ItemBase.ItemKind;

/// <summary>
/// Plays days 11 to 20 against their scene classes. Each test builds a stage, adds the pictures,
/// trays, items and clips that the scene reads from its private fields, fills those fields with
/// Set, and links scene methods as persistent listeners, the way the inspector does. It then drives
/// taps, pick-ups and drags, and lets game time pass with Engine.Step and RunFor. Clips made by
/// Clip1 end with an OnFinishedAnimation frame event, which is relayed to a scene method. Guard
/// reads the fade manager's touch guard. Fails and Catch check the two endings: the game-over
/// dialog with the lose sound, or a tapped friend and the clear dialog.
/// </summary>
public class Days11To20Tests : World
{
	/// <summary>
	/// True while the fade manager shows its touch guard; most tests expect it raised as soon as an
	/// action starts a clip and lowered once the clip's end runs.
	/// </summary>
	static bool Guard => FadeManager.Instance.ShowsTouchGuard;
	/// <summary>
	/// Name of the sprite on the component's Image, used to check which picture a scene method
	/// swapped in.
	/// </summary>
	static string Spr(Component c) => c.GetComponent<Image>().sprite.name;
	static Image Im(GameObject g) => g.GetComponent<Image>();
	static RectTransform Rt(GameObject g) => g.GetComponent<RectTransform>();
	/// <summary>
	/// A picture that starts inactive, for parts that a scene method is expected to show later.
	/// </summary>
	static GameObject Hid(string n, Transform p) { var g = Pic(n, p); g.SetActive(false); return g; }
	/// <summary>
	/// Deactivates the friend and returns it, so a test can assert that the scene shows it again.
	/// </summary>
	static Player Hidden(Player p) { p.gameObject.SetActive(false); return p; }
	/// <summary>
	/// Adds a persistent listener, as the inspector stores it, rather than a runtime AddListener.
	/// </summary>
	static void On(UnityEvent e, UnityAction a) => UnityEventTools.AddPersistentListener(e, a);
	/// <summary>The scene's method of that name, to wire in the inspector's way.</summary>
	static UnityAction M(object o, string name) => (UnityAction)Delegate.CreateDelegate(typeof(UnityAction), o, name);
	/// <summary>
	/// The beetle's two sprites; the tree shows the second one (BeetleB) once the beetle has been
	/// tapped.
	/// </summary>
	static List<Sprite> Pair() => new List<Sprite> { Sprite("BeetleA"), Sprite("BeetleB") };

	/// <summary>A 1 s clip on go whose last frame calls OnFinishedAnimation, relayed by AnimationFinishedEvent to end.</summary>
	static Animator Clip1(GameObject go, string clip, UnityAction end)
	{
		// The relay component's onFinishedAnimationEvent field receives end as a persistent
		// listener, so the clip's end-frame event reaches the scene method.
		On(Get<UnityEvent>(Add<AnimationFinishedEvent>(go), "onFinishedAnimationEvent"), end);
		// The event is keyed at time 1, the clip's full length, so end runs after one second of
		// RunFor.
		return Animator(go, Anim(clip, 1, "1:OnFinishedAnimation"));
	}

	/// <summary>The angry man: a tray at (-300, 300) with its clips; a tap runs touch.</summary>
	static AngryMan Man(Stage s, bool hidden, UnityAction touch = null)
	{
		// The angry man is a tray of kind None at (-300, 300); only the optional touch listener is
		// wired, with no put listener.
		var m = Tray<AngryMan>("AngryMan", s.Panel, Kind.None, -300, 300, null, touch);
		// GetAngry and AngryMan are the clip names the tests read back through CurrentClipName;
		// neither clip has an event.
		Set(m, "angryManAnimator", Animator(m.gameObject, Anim("GetAngry", 1), Anim("AngryMan", 1)));
		m.gameObject.SetActive(!hidden);
		return m;
	}

	/// <summary>An item of that kind picked up at (100, 100) and put on the tray (right or wrong kind).</summary>
	static void Give(Stage s, Kind kind, Component tray)
	{
		// The item's name is its kind's name, for example "Fish", from the empty-string
		// concatenation.
		var item = Item<EventItem>(kind + "", s.Panel, kind, 100, 100);
		// The new item goes through one frame before it is picked up.
		Engine.Step(1);
		// PickUp moves the item into the inventory, and DragOnto then drops it on the tray,
		// whatever the tray's kind.
		PickUp(item);
		DragOnto(item, tray);
	}

	/// <summary>No failure for notBefore seconds, then the failure dialog.</summary>
	static void Fails(float notBefore = 0)
	{
		// With notBefore of, say, 0.9, one RunFor of 0.9 seconds must pass with no GameOverDialog;
		// only then does the wait for it begin.
		if (notBefore > 0) { Engine.RunFor(notBefore); Assert.Null(Dialog("GameOverDialog")); }
		Assert.NotNull(WaitDialog("GameOverDialog"));
		// Se lists the sound effects played; losing must play seLose.
		Assert.Contains("seLose", Se());
		Assert.Empty(Engine.Exceptions);
	}

	/// <summary>
	/// Ends a day by catching the friend: it is expected to succeed on the first tap.
	/// </summary>
	static void Catch(Player p)
	{
		// Asserts the touch guard is down first, because a tap is expected to have an effect only
		// while the guard is down.
		Assert.False(Guard);
		Engine.Step(1);
		Tap(p);
		// A clear must show GameClearDialog and never GameOverDialog.
		Assert.NotNull(WaitDialog("GameClearDialog"));
		Assert.Null(Dialog("GameOverDialog"));
		Assert.Empty(Engine.Exceptions);
	}

	/// <summary>
	/// Three stones clear the day; a fourth stone reverses the rope and ends the day in failure.
	/// </summary>
	[Theory, InlineData(3), InlineData(4)]
	public void Day11StonesLowerTheRopeAndAFourthRaisesItAndFails(int stones)
	{
		var s = Build<GameScene11>(11);
		var g = s.As<GameScene11>();
		var rope = Pic("Rope", s.Panel);
		var p = Player(s.Panel, canCatch: false);
		var man = Man(s, false);
		// The field name repeAnimator is used as the scene spells it; the rope's MoveUp clip ends
		// in OnFinishedRopeMoveUp.
		Set(g, "playerDishRope", Im(rope), "repeAnimator", Clip1(rope, "MoveUp", g.OnFinishedRopeMoveUp), "angryMan", man, "player", p);
		// Stones are laid out 100 apart along x: (0, 100), (100, 100), (200, 100) and, with four,
		// (300, 100).
		var items = Enumerable.Range(0, stones).Select(i => Item<ItemBase>("Stone", s.Panel, Kind.Stone, 100 * i, 100)).ToArray();
		Engine.Step(1);
		// Before each pick-up, the friend can be caught only once three stones are taken, so the
		// check is true just before the fourth stone (i == 3).
		for (int i = 0; i < stones; i++) { On(items[i].OnGetItem, g.OnGetStone); Assert.Equal(i == 3, p.CanCatch); PickUp(items[i]); }
		// Either way the rope ends at y = -435 right after the pick-ups; the fourth stone starts
		// MoveUp but does not reset the position at once.
		Assert.Equal(-435f, Rt(rope).anchoredPosition.y);
		// With exactly three stones the friend is already catchable, and the day clears.
		if (stones == 3) { Catch(p); return; }
		Assert.True(Guard);
		Assert.Equal("GetAngry", man.GetComponent<Animator>().CurrentClipName);
		Assert.Equal("MoveUp", rope.GetComponent<Animator>().CurrentClipName);
		// The angry man's 1 s clip and the rope's 1 s clip run first, so no failure may appear for
		// 1.8 s.
		Fails(1.8f);
	}

	/// <summary>Days 12 and 13: the hidden angry man, the hidden cat (its move ends in OnFinishedCatsMove), the left room's cat, the dish and the room's tray for the fish.</summary>
	static (Stage s, AngryMan man, ItemTrayBase dish, ItemTrayBase room, GameObject left) Cat(int day)
	{
		// Days 12 and 13 share this setup; they differ in the room tray's put method, the cat's
		// clip name and the type of the left-room cat's field.
		var s = day == 12 ? Build<GameScene12>(12) : Build<GameScene13>(13);
		var left = Pic("LeftRoomCat", s.Panel);
		var man = Man(s, true);
		// The dish takes fish and calls OnPutFishAtDish, which must fail the day on both days.
		var dish = Tray<ItemTrayBase>("Dish", s.Panel, Kind.Fish, 300, 200, M(s.Scene, "OnPutFishAtDish"));
		var room = Tray<ItemTrayBase>("Room", s.Panel, Kind.Fish, -300, -200, M(s.Scene, day == 12 ? "OnPutFishAtHouse" : "OnPutFishAtRightRoom"));
		// The (object) cast gives the conditional expression a common type, since day 12's field
		// takes the Image and day 13's takes the GameObject.
		Set(s.Scene, "angryMan", man, "cat", Clip1(Hid("Cat", s.Panel), day == 12 ? "MoveIn" : "CatMoveInStage13", M(s.Scene, "OnFinishedCatsMove")), "leftRoomCat", day == 12 ? (object)Im(left) : left);
		return (s, man, dish, room, left);
	}

	[Theory, InlineData(12), InlineData(13)]
	public void Days12And13FishAtTheDishBringsTheAngryManAndFails(int day)
	{
		var (s, man, dish, _, _) = Cat(day);
		// The man starts at (-300, 300), the position Man gives him.
		var start = Rt(man.gameObject).anchoredPosition;
		Give(s, Kind.Fish, dish);
		Assert.True(man.gameObject.activeSelf && Guard);
		Assert.Equal("GetAngry", man.GetComponent<Animator>().CurrentClipName);
		Engine.RunFor(1.3f);
		// After 1.3 s the man has moved by (300, -100), from (-300, 300) to (0, 200).
		Assert.Equal(start + new Vector2(300, -100), Rt(man.gameObject).anchoredPosition);
		Fails();
	}

	/// <summary>
	/// Day 12: the fish at the pet house starts the cat's MoveIn. When the clip ends after 1 s,
	/// OnFinishedCatsMove runs and the friend becomes catchable.
	/// </summary>
	[Fact]
	public void Day12FishAtThePetHouseBringsTheCatOutAndShowsTheFriend()
	{
		var (s, _, _, house, left) = Cat(12);
		var p = Hidden(Player(s.Panel));
		var board = Pic("Cardboard", s.Panel);
		// The cardboard's Image must stop taking raycasts as soon as the fish is put down.
		Set(s.Scene, "player", p, "cardboard", Im(board));
		Give(s, Kind.Fish, house);
		// Both must be off: the left-room cat hidden, and the cardboard no longer catching taps.
		Assert.False(left.activeSelf || Im(board).raycastTarget);
		Assert.True(p.gameObject.activeSelf && Guard);
		Assert.Equal("MoveIn", Get<Animator>(s.Scene, "cat").CurrentClipName);
		// One second lets MoveIn reach its end event, after which Catch expects the guard down.
		Engine.RunFor(1);
		Catch(p);
	}

	/// <summary>
	/// Day 13: the right-room fish moves the cat; only once its clip ends does the left dish become
	/// touchable, and then the wall box can be opened to reach the friend.
	/// </summary>
	[Fact]
	public void Day13FishInTheRightRoomMovesTheCatThenTheWallBoxAndDishCanBeTouched()
	{
		var (s, _, _, room, left) = Cat(13);
		var p = Hidden(Player(s.Panel));
		// The wall box holds the hidden friend and starts untouchable.
		var box = Box<Box>("WallBox", s.Panel, p.gameObject, "canTouch", false);
		// The left dish is given no put or tap listener; only its CanTouch flag is checked.
		var dish = Tray<ItemTrayBase>("LeftDish", s.Panel, Kind.Fish, 0, -300, null, null, "canTouch", false);
		Set(s.Scene, "wallBox", box, "leftRoomDish", dish);
		Give(s, Kind.Fish, room);
		// Right after the fish is put down, none of the three may be active or touchable yet.
		Assert.False(left.activeSelf || box.CanTouch || dish.CanTouch);
		Assert.True(Get<Animator>(s.Scene, "cat").gameObject.activeSelf && Guard);
		// The cat's 1 s CatMoveInStage13 clip ends here, calling OnFinishedCatsMove, which is
		// expected to make the dish touchable.
		Engine.RunFor(1);
		Assert.True(dish.CanTouch);
		// Tapping the box is expected to show the friend, which Catch then taps.
		Tap(box);
		Catch(p);
	}

	/// <summary>Days 14 and 15: the beetle's tree (a tap angers it, the net catches it), the beetle item (image off), the rope tray, the demon's net (its clip ends in OnFinishedMissChatch), the tire and the friend.</summary>
	static (Stage s, ItemTrayBase tree, ItemBase beetle, ItemTrayBase rope, Player p) Beetle<T>(int day) where T : GameScene14
	{
		// T is GameScene14 or a type derived from it, which is how day 15 reuses this setup with
		// GameScene15.
		var s = Build<T>(day);
		// The tree takes the bug-catching net (OnCatchStageBeetle); a tap on it runs
		// OnClickStageBeetle.
		var tree = Tray<ItemTrayBase>("Tree", s.Panel, Kind.BugCatchingNet, 300, 200, M(s.Scene, "OnCatchStageBeetle"), M(s.Scene, "OnClickStageBeetle"));
		var beetle = Item<ItemBase>("Beetle", s.Panel, Kind.StagBeetle, -100, 300);
		// The beetle item exists from the start, but its image stays off until it is caught.
		Im(beetle.gameObject).enabled = false;
		var rope = Tray<ItemTrayBase>("Rope", s.Panel, Kind.StagBeetle, -300, -200, M(s.Scene, "OnPutStageBeetle"));
		var p = Player(s.Panel, canCatch: false);
		// The net is a child of the hidden Demon object, so showing the net's parent means showing
		// the demon; its CatchBug clip ends after 1 s in OnFinishedMissChatch.
		Set(s.Scene, "stagBeetleTray", Im(tree.gameObject), "stagBeetleImages", Pair(), "stagBeetle", beetle, "tire", Rt(Pic("Tire", s.Panel)), "player", p, "ropeTray", rope,
			"bugChatchNetAnimator", Clip1(Pic("Net", Hid("Demon", s.Panel).transform), "CatchBug", M(s.Scene, "OnFinishedMissChatch")),
			"demonMissChatchImage", Sprite("DemonMiss"), "surpriseDemon", Hid("Surprise", s.Panel));
		return (s, tree, beetle, rope, p);
	}

	/// <summary>The net put on the tree catches the beetle: its get-item dialog closed.</summary>
	static void Net(Stage s, ItemTrayBase tree)
	{
		// Putting the net on the tree catches the beetle and brings up the get-item dialog.
		Give(s, Kind.BugCatchingNet, tree);
		// The get-item dialog has to be closed with its CloseButton before play goes on.
		Press(WaitDialog("GetItemDialog"), "CloseButton");
		Engine.Step(1);
		// The tree tray is expected to be gone once the beetle is caught.
		Assert.False(tree.gameObject.activeSelf);
	}

	[Fact]
	public void Day14TheCaughtBeetleCutsTheRopeAndTheTireDrops()
	{
		var (s, tree, beetle, rope, p) = Beetle<GameScene14>(14);
		Net(s, tree);
		// The caught beetle lands in the first inventory slot.
		Assert.Same(s.Slots[0].transform, beetle.transform.parent);
		DragOnto(beetle, rope);
		Assert.True(Guard);
		// At 2.5 s the friend is still not catchable; at 3.6 s the tire has dropped to y = -320
		// and the catch works.
		Engine.RunFor(2.5f);
		Assert.False(p.CanCatch);
		Engine.RunFor(1.1f);
		// Reads the scene's own tire RectTransform through its field.
		Assert.Equal(-320f, Get<RectTransform>(s.Scene, "tire").anchoredPosition.y);
		Catch(p);
	}

	/// <summary>
	/// Runs twice: once with a stone on the rope (true), once with a tap on the beetle's tree
	/// (false).
	/// </summary>
	[Theory, InlineData(true), InlineData(false)]
	public void Day14AWrongItemOnTheRopeOrATapOnTheBeetleFails(bool wrongItem)
	{
		var (s, tree, beetle, rope, _) = Beetle<GameScene14>(14);
		if (wrongItem)
		{
			// A stone is the wrong kind for the rope tray, which takes only the stag beetle.
			Give(s, Kind.Stone, rope);
			var net = Get<Animator>(s.Scene, "bugChatchNetAnimator");
			// The net's parent is the demon, and it must be shown with the guard raised.
			Assert.True(net.transform.parent.gameObject.activeSelf && Guard);
			Engine.RunFor(0.5f);
			Assert.Equal("CatchBug", net.CurrentClipName);
			// At 1.6 s the CatchBug clip's 1 s end event has run, and the demon shows the
			// DemonMiss sprite.
			Engine.RunFor(1.1f);
			Assert.Equal("DemonMiss", Spr(net.transform.parent));
		}
		else
		{
			// One frame passes before the tap, as in Catch.
			Engine.Step(1);
			Tap(tree);
			// A tap on the tree shows the surprised demon and removes the beetle item.
			Assert.True(Get<GameObject>(s.Scene, "surpriseDemon").activeSelf);
			Assert.False(beetle.gameObject.activeSelf);
			Engine.RunFor(0.6f);
			// At 0.6 s the tree's sprite has become the second of Pair, BeetleB.
			Assert.Equal("BeetleB", Spr(tree));
		}
		// In both cases no failure may show for another 0.5 s.
		Fails(0.5f);
	}

	/// <summary>
	/// Day 15 reuses the beetle setup. Once the beetle is caught, the camouflage box opens on a
	/// tap. If the beetle instead cuts the rope, the banana drops, the angry man appears and the
	/// day fails.
	/// </summary>
	[Theory, InlineData(true), InlineData(false)]
	public void Day15TheCaughtBeetleUnlocksTheCamouflageBoxAndTheCutRopeDropsTheBanana(bool cut)
	{
		var (s, tree, beetle, rope, p) = Beetle<GameScene15>(15);
		// The friend is made catchable here but hidden, so only opening the camouflage box can
		// show it.
		Hidden(p).CanCatch = true;
		var box = Box<Box>("Camouflage", s.Panel, p.gameObject, "canTouch", false);
		var banana = Pic("Banana", s.Panel);
		var man = Man(s, true);
		Set(s.Scene, "camouflageBox", box, "banana", Rt(banana), "angryMan", man, "bananaOpenImage", Sprite("OpenBanana"));
		// Tapping the box before the beetle is caught must leave the friend hidden.
		Tap(box);
		Assert.False(p.gameObject.activeSelf);
		Net(s, tree);
		// With the beetle caught, a single tap on the box is enough to clear the day.
		if (!cut) { Tap(box); Catch(p); return; }
		DragOnto(beetle, rope);
		// At 3.5 s the banana has dropped to y = -320 and shows OpenBanana.
		Engine.RunFor(3.5f);
		Assert.Equal(-320f, Rt(banana).anchoredPosition.y);
		Assert.Equal("OpenBanana", Spr(banana.transform));
		Assert.True(man.gameObject.activeSelf && Guard);
		Fails();
	}

	/// <summary>
	/// Runs twice: the clock on the bed (true) or a bare tap on the bed (false). Both open the bed
	/// and call the angry man, but only the clock leads to a clear.
	/// </summary>
	[Theory, InlineData(true), InlineData(false)]
	public void Day16TheAlarmClockSendsTheManRunningAndTappingTheBedFails(bool clock)
	{
		var s = Build<GameScene16>(16);
		var bed = Tray<ItemTrayBase>("Bed", s.Panel, Kind.Clock, 300, 200, M(s.Scene, "OnPutClock"), M(s.Scene, "OnClickBed"));
		var man = Man(s, true);
		var p = Hidden(Player(s.Panel));
		Set(s.Scene, "bedTray", Im(bed.gameObject), "bedOpendImage", Sprite("OpenedBed"), "angryMan", man, "player", p);
		// OnPutClock or OnClickBed; the field name bedOpendImage is used as the scene spells it.
		if (clock) Give(s, Kind.Clock, bed); else Tap(bed);
		Assert.Equal("OpenedBed", Spr(bed));
		Assert.True(man.gameObject.activeSelf && Guard);
		// Tapping the bed fails, though not within the first 0.9 s.
		if (!clock) { Fails(0.9f); return; }
		Assert.True(p.gameObject.activeSelf);
		// At 2.9 s the man is gone and the bed no longer takes raycasts, so only the friend is
		// left to tap.
		Engine.RunFor(2.9f);
		Assert.False(man.gameObject.activeSelf || Im(bed.gameObject).raycastTarget);
		Catch(p);
	}

	/// <summary>
	/// Runs for days 17 and 18, where a tap on the angry man goes to the scene's OnClickAngryMan.
	/// </summary>
	[Theory, InlineData(17), InlineData(18)]
	public void Days17And18TappingTheAngryManFails(int day)
	{
		var s = day == 17 ? Build<GameScene17>(17) : Build<GameScene18>(18);
		var man = Man(s, false, M(s.Scene, "OnClickAngryMan"));
		Set(s.Scene, "angryMan", man);
		Engine.Step(1);
		Tap(man);
		// The failure must wait at least 0.9 s, as on day 16.
		Fails(0.9f);
	}

	/// <summary>
	/// Day 17: picking up the beetle makes the wood selectable. The beetle on the line makes the
	/// swimmer appear and then leave. Only when the wood was put in the river first is the friend
	/// shown and caught; otherwise the day fails.
	/// </summary>
	[Theory, InlineData(true), InlineData(false)]
	public void Day17TheBeetleCutsTheLineAndOnlyThePutWoodSavesTheFriend(bool wood)
	{
		var s = Build<GameScene17>(17);
		var beetle = Item<ItemBase>("Beetle", s.Panel, Kind.StagBeetle, -100, 300);
		On(beetle.OnGetItem, M(s.Scene, "OnGetStageBeetle"));
		var log = Item<ItemBase>("Wood", s.Panel, Kind.Wood, 300, 300);
		// The wood starts untouchable; picking up the beetle is expected to turn its raycasts on.
		Im(log.gameObject).raycastTarget = false;
		var swim = Pic("Swimmer", s.Panel);
		var p = Hidden(Player(s.Panel));
		Set(s.Scene, "angryMan", Man(s, false), "swimmingPlayer", Rt(swim), "player", p, "stagBeetle", beetle, "stagBeetleImages", Pair(), "itemWood", Im(log.gameObject));
		var line = Tray<ItemTrayBase>("Line", s.Panel, Kind.StagBeetle, 300, 0, M(s.Scene, "OnPutStageBeetle"));
		var river = Tray<ItemTrayBase>("River", s.Panel, Kind.Wood, -300, 0, M(s.Scene, "OnPutWood"));
		Engine.Step(1);
		PickUp(beetle);
		Assert.True(Im(log.gameObject).raycastTarget);
		// The wood goes into the river before the beetle goes onto the line.
		if (wood) { PickUp(log); DragOnto(log, river); }
		DragOnto(beetle, line);
		// The swimmer is shown at 2.5 s and hidden again by 4.5 s, whether or not the wood was put
		// in the river.
		Engine.RunFor(2.5f);
		Assert.True(swim.activeSelf);
		Engine.RunFor(2);
		Assert.False(swim.activeSelf);
		// Without the wood the day fails after the swimmer leaves.
		if (!wood) { Fails(); return; }
		Assert.True(p.gameObject.activeSelf);
		Catch(p);
	}

	/// <summary>
	/// Day 18 runs in three steps: a short tap on the pool plays the left jump and nothing more; a
	/// long press picks the pool up; the pool put on the tray and tapped plays the right jump,
	/// raises the water and lets the friend be caught.
	/// </summary>
	[Fact]
	public void Day18ThePoolPutInTheRightRoomRaisesTheWaterAndTheFriendCanBeCaught()
	{
		var s = Build<GameScene18>(18);
		var g = s.As<GameScene18>();
		var p = Player(s.Panel, canCatch: false);
		var item = Item<ItemBase>("PoolItem", s.Panel, Kind.Pool, -100, 300);
		Im(item.gameObject).enabled = false;
		// The Pool component sits over the hidden pool item and sends separate events for a short
		// touch and a long touch.
		var pool = Add<Pool>(Pic("Pool", s.Panel, -100, 300));
		On(Get<UnityEvent>(pool, "OnTouchPool"), g.OnTouchPool);
		On(Get<UnityEvent>(pool, "OnLongTouchPool"), g.OnLongTouchPool);
		// The tray starts untouchable. Putting the pool on it runs OnPutPool, and a tap on it goes
		// to the same OnTouchPool as the pool itself.
		var tray = Tray<ItemTrayBase>("PoolTray", s.Panel, Kind.Pool, 300, 200, g.OnPutPool, g.OnTouchPool, "canTouch", false);
		var water = Hid("Water", s.Panel);
		var man = Man(s, false);
		// Both jump clips end after 1 s in the same OnFinishedJump.
		Set(g, "leftRoomPlayerAnimator", Clip1(Hid("LeftJump", s.Panel), "Jump", g.OnFinishedJump), "rightRoomPlayerAnimator", Clip1(Hid("RightJump", s.Panel), "Jump", g.OnFinishedJump),
			"angryMan", man, "player", p, "itemPool", item, "pool", pool, "poolTray", tray, "water", Rt(water));
		var right = Get<Animator>(g, "rightRoomPlayerAnimator");
		Engine.Step(1);
		Tap(pool);
		var left = Get<Animator>(g, "leftRoomPlayerAnimator");
		Assert.True(left.gameObject.activeSelf && Guard);
		Engine.RunFor(1.1f);
		// After the left jump ends, the guard is down, the water is hidden and the friend still
		// cannot be caught.
		Assert.False(left.gameObject.activeSelf || Guard || water.activeSelf || p.CanCatch);
		// The long press is timed by the wall clock as well as game time: hold both for a second.
		var held = Stopwatch.StartNew();
		Down(pool);
		Engine.RunFor(1.1f);
		// Tops the hold up to 1100 ms of real time; if RunFor took 300 ms, this sleeps 800 ms.
		Thread.Sleep(Math.Max(0, 1100 - (int)held.ElapsedMilliseconds));
		// Lifts the pointer directly, so the long press ends after both clocks have passed a
		// second.
		ExecuteEvents.Execute(pool.gameObject, new PointerEventData(null), ExecuteEvents.pointerUpHandler);
		Press(WaitDialog("GetItemDialog"), "CloseButton");
		Engine.Step(1);
		Assert.False(pool.gameObject.activeSelf);
		// The long press has added the pool to the first inventory slot.
		Assert.Same(s.Slots[0].transform, item.transform.parent);
		DragOnto(item, tray);
		// After the drop, the tray becomes touchable and the item stops taking raycasts.
		Assert.True(tray.CanTouch);
		Assert.False(Im(item.gameObject).raycastTarget);
		// The tap on the filled tray is allowed only once: the tray then turns untouchable and the
		// right room's jump starts.
		Tap(tray);
		Assert.False(tray.CanTouch);
		Assert.Equal("Jump", right.CurrentClipName);
		// Once the right jump has ended, the water is shown; 4.2 s later it has risen to y = 200,
		// and the angry man and the jump are hidden.
		Engine.RunFor(1.1f);
		Assert.True(water.activeSelf);
		Engine.RunFor(4.2f);
		Assert.Equal(200f, Rt(water).anchoredPosition.y);
		Assert.False(man.gameObject.activeSelf || right.gameObject.activeSelf);
		Catch(p);
	}

	/// <summary>Day 19: the friend, both rivers' demon animations (a clip in a masked frame), the demon's win clip, the left room's demon and both river trays (an item on either; the right one can be touched).</summary>
	static (Stage s, GameObject[] trays) River()
	{
		// Day 19's two river trays each call their own put method; only the right river has a tap
		// listener.
		var s = Build<GameScene19>(19);
		var g = s.As<GameScene19>();
		// Each demon lies hidden inside its own frame, with a RectMask2D that starts disabled; the
		// tests expect the mask enabled once the jump clip ends.
		RectTransform Demon(string n)
		{
			var d = Hid(n, Pic(n + "Frame", s.Panel).transform);
			// The mask starts off so that the demon is drawn outside the frame until its jump
			// ends.
			d.AddComponent<RectMask2D>().enabled = false;
			Clip1(d, "Jump", g.OnFinishedJump);
			return Rt(d);
		}
		// Both trays take poles, so Give can place the same kind on either river.
		var trays = new[] { Tray<ItemTrayBase>("LeftRiver", s.Panel, Kind.Pole, 300, 200, g.OnPutItemOnLeftRiver).gameObject,
			Tray<ItemTrayBase>("RightRiver", s.Panel, Kind.Pole, -300, -200, g.OnPutItemOnRightRiver, g.OnTouchRightRiver).gameObject };
		// The win clip GetPlayer ends after 1 s in OnReadyGetPlayer.
		Set(g, "player", Player(s.Panel, canCatch: false), "leftRoomDemonAnimation", Demon("LeftDemon"), "rightRoomDemonAnimation", Demon("RightDemon"),
			"demonWinAnimation", Clip1(Hid("DemonWin", s.Panel), "GetPlayer", g.OnReadyGetPlayer), "leftRoomDemon", Im(Hid("Demon", s.Panel)),
			"demonWinImage", Sprite("DemonWin"), "leftItemTray", trays[0], "rightItemTray", trays[1]);
		return (s, trays);
	}

	/// <summary>
	/// Runs for the left river (0) and the right river (1).
	/// </summary>
	[Theory, InlineData(0), InlineData(1)]
	public void Day19AnItemOnEitherRiverMakesTheDemonJumpInAndFail(int river)
	{
		var (s, trays) = River();
		Give(s, Kind.Pole, trays[river].transform);
		var demon = Get<RectTransform>(s.Scene, river == 0 ? "leftRoomDemonAnimation" : "rightRoomDemonAnimation");
		Assert.True(demon.gameObject.activeSelf && Guard);
		Assert.Equal("Jump", demon.GetComponent<Animator>().CurrentClipName);
		Engine.RunFor(1);
		// After the 1 s jump, OnFinishedJump has turned on the demon's mask.
		Assert.True(demon.GetComponent<RectMask2D>().enabled);
		Fails(1.5f);
		// After the failure, the demon's frame is hidden as well.
		Assert.False(demon.parent.gameObject.activeSelf);
	}

	/// <summary>
	/// Tapping the right river plays the demon's win clip. Afterwards both trays are hidden, the
	/// left-room demon is shown and the friend can be caught.
	/// </summary>
	[Fact]
	public void Day19TouchingTheRightRiverPlaysTheDemonsWinAndTheFriendCanBeCaught()
	{
		var (s, trays) = River();
		Engine.Step(1);
		Tap(trays[1].transform);
		Assert.True(Guard);
		Assert.Equal("GetPlayer", Get<Animator>(s.Scene, "demonWinAnimation").CurrentClipName);
		// At 1.1 s, after the win clip's end event, both river trays are hidden.
		Engine.RunFor(1.1f);
		Assert.False(trays[0].activeSelf || trays[1].activeSelf);
		var demon = Get<Image>(s.Scene, "leftRoomDemon");
		Assert.True(demon.gameObject.activeSelf);
		Catch(Get<Player>(s.Scene, "player"));
		// The left-room demon shows DemonWin, which is checked after the clear.
		Assert.Equal("DemonWin", demon.sprite.name);
	}

	/// <summary>Day 20: the car (a tray: a tap lets the monster out, the key opens it), the hidden monster, children, angry man and text, the complete dialog.</summary>
	static Stage Car(out ItemTrayBase car)
	{
		// Day 20 wires the car, the hidden monster, the hidden children and angry man, the text
		// and the complete dialog.
		var s = Build<GameScene20>(20);
		var g = s.As<GameScene20>();
		// The key put on the car goes to OnOpenKey, and a tap on the car goes to OnPutCar.
		car = Tray<ItemTrayBase>("Car", s.Panel, Kind.Key, 300, 200, g.OnOpenKey, g.OnPutCar);
		// Ui creates the text object with a Text component; it starts hidden and must be shown
		// when the key opens the car.
		var text = Ui("FindOut", s.Panel, typeof(Text));
		text.SetActive(false);
		Set(g, "monster", Hid("Monster", s.Panel).AddComponent<Monster>(), "boy", Im(Hid("Boy", s.Panel)), "girl", Im(Hid("Girl", s.Panel)), "angryMan", Rt(Hid("AngryMan", s.Panel)),
			"boyPleasedImage", Sprite("BoyPleased"), "girlPleasedImage", Sprite("GirlPleased"), "angryManPleasedImage", Sprite("ManPleased"),
			"carFrontOpenImage", Sprite("CarFront"), "carRearOpenImage", Sprite("CarRear"), "car", Im(car.gameObject), "findOutText", text.GetComponent<Text>(),
			"completeDialogBase", ResultDialog("CompleteDialog", s.Prefabs));
		return s;
	}

	/// <summary>
	/// A tap on the car shows CarFront and lets the monster out; the failure may not come within
	/// 1.5 s.
	/// </summary>
	[Fact]
	public void Day20TheCarLetsTheMonsterOutAndFails()
	{
		var s = Car(out var car);
		Engine.Step(1);
		Tap(car);
		// The tap swaps the car's sprite to its front-open picture.
		Assert.Equal("CarFront", Spr(car));
		Assert.True(Get<Monster>(s.Scene, "monster").gameObject.activeSelf && Guard);
		Fails(1.5f);
	}

	/// <summary>
	/// The key on the car brings the angry man, then the rear-open car and the pleased pictures,
	/// the switch back to the main BGM and, last, the complete dialog. The progress is saved, so
	/// MaxStageNumber is 21 after a relaunch.
	/// </summary>
	[Fact]
	public void Day20TheKeyBringsTheManToTheCarTheChildrenOutTheMainBgmAndTheCompleteDialog()
	{
		var s = Car(out var car);
		// Day 20 is the furthest unlocked stage before the clear.
		AppData.MaxStageNumber = 20;
		var audio = SingletonMonoBehaviour<AudioManager>.Instance;
		// The pop BGM starts here, so the later switch to bgmMain can be observed.
		audio.PlayBgm(AudioData.AudioName.BgmPop, true);
		// Reads each part from the scene's field as a Component and takes its Image, because the
		// angry man's field holds a RectTransform while the children's fields hold Images.
		Image Part(string n) => Get<Component>(s.Scene, n).GetComponent<Image>();
		Give(s, Kind.Key, car);
		Assert.True(Part("angryMan").gameObject.activeSelf && Guard);
		// At 1.4 s the car shows CarRear, the man ManPleased, and the boy, the girl and the text
		// are shown; at 1.9 s the children's sprites are their pleased ones.
		Engine.RunFor(1.4f);
		Assert.Equal(new[] { "CarRear", "ManPleased" }, new[] { Spr(car), Spr(Part("angryMan")) });
		Assert.True(Part("boy").gameObject.activeSelf && Part("girl").gameObject.activeSelf && Get<Text>(s.Scene, "findOutText").gameObject.activeSelf);
		Engine.RunFor(0.5f);
		Assert.Equal(new[] { "BoyPleased", "GirlPleased" }, new[] { Spr(Part("boy")), Spr(Part("girl")) });
		// Runs until the AudioSource on the object named Bgm plays the clip named bgmMain.
		Assert.True(Engine.RunUntil(() => GameObject.Find("Bgm").GetComponent<AudioSource>().clip.name == "bgmMain"));
		// Even 0.45 s after the BGM change, the complete dialog has not appeared yet.
		Engine.RunFor(0.45f);
		Assert.Null(Dialog("CompleteDialog"));
		Assert.NotNull(WaitDialog("CompleteDialog"));
		Assert.True(audio.IsPlayingBgm && Guard);
		Assert.Contains("seWin", Se());
		Assert.Equal(1, AppData.TodaysClearCount);
		Assert.Empty(Engine.Exceptions);
		// After a relaunch, loading the saved data must show the stage past 20 as unlocked.
		Relaunch();
		AppData.LoadGameData();
		Assert.Equal(21, AppData.MaxStageNumber);
	}
}
