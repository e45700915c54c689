// Days 1 to 10: each stage's own rules, played to its clear and to its failure.
using System.Collections.Generic;
using System.Linq;
using UnityEditor.Events;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using Xunit;
using static Builders;
using static StageKit;
using Kind = ItemBase.ItemKind;
using PK = Player.PlayerKind;

/// <summary>A clip event's or an inspector listener's target: counts its calls and shows Target (as a SetActive(true) listener would).</summary>
public class Cue : MonoBehaviour
{
	/// <summary>
	/// N counts calls to Hit; Target is optional, and Hit only shows it when one is set.
	/// </summary>
	public int N; public GameObject Target;
	/// <summary>
	/// Hit raises the count and then shows Target, so a frame event or an inspector listener can be
	/// checked by N or by Target.activeSelf.
	/// </summary>
	public void Hit() { N++; if (Target) Target.SetActive(true); }
}

public class Days1To10Tests : World
{
	/// <summary>
	/// True while the fade manager shows its touch guard, which most tests check during a clip.
	/// </summary>
	static bool Guard => FadeManager.Instance.ShowsTouchGuard;
	static string Spr(Component c) { return c.GetComponent<Image>().sprite.name; }
	/// <summary>
	/// The current clip's name on the component's Animator.
	/// </summary>
	static string Playing(Component c) { return c.GetComponent<Animator>().CurrentClipName; }
	/// <summary>
	/// A picture's Image; on = false creates it inactive.
	/// </summary>
	static Image Img(string n, Transform p, bool on = true) { var go = Pic(n, p); go.SetActive(on); return go.GetComponent<Image>(); }
	static Animator Anm(string n, Transform p, bool on, params AnimationClip[] clips) { return Animator(Img(n, p, on).gameObject, clips); }
	/// <summary>
	/// The event is keyed at the clip's own length, written with the invariant culture; for
	/// example, Fin("MoveUp", 1.3f) gives "1.3:OnFinishedAnimation" even where the decimal
	/// separator is a comma.
	/// </summary>
	static AnimationClip Fin(string n, float len = 1) { return Anim(n, len, len.ToString(System.Globalization.CultureInfo.InvariantCulture) + ":OnFinishedAnimation"); }
	/// <summary>
	/// Adds an AnimationFinishedEvent to the component's object, and wires a listener only when a
	/// is given.
	/// </summary>
	static AnimationFinishedEvent Relay(Component c, UnityAction a = null)
	{
		var e = c.gameObject.AddComponent<AnimationFinishedEvent>();
		if (a != null) Wire(e, "onFinishedAnimationEvent", a);
		return e;
	}
	/// <summary>
	/// The angry man as a tray of the given kind; f passes extra field settings to Tray, such as
	/// "canPutItem", false.
	/// </summary>
	static AngryMan Man(Stage s, Kind kind, float x, float y, UnityAction put = null, UnityAction touch = null, params object[] f)
	{
		var m = Tray<AngryMan>("AngryMan", s.Panel, kind, x, y, put, touch, f);
		return Set(m, "angryManAnimator", Animator(m.gameObject, Anim("GetAngry", 1), Anim("AngryMan", 1)));
	}
	/// <summary>
	/// miss is wired to the friend's onMissCatchEvent; on = false starts the friend hidden.
	/// </summary>
	static Player Friend(Stage s, PK kind, bool canCatch, UnityAction miss = null, bool on = true)
	{
		var p = Player(s.Panel, kind, canCatch);
		if (miss != null) Wire(p, "onMissCatchEvent", miss);
		p.gameObject.SetActive(on);
		return p;
	}
	/// <summary>
	/// Waits for the clear dialog and returns the sprite name on its Player child.
	/// </summary>
	static string Cleared() { return Spr(WaitDialog("GameClearDialog").transform.Find("Player")); }
	/// <summary>
	/// Waits for the game-over dialog and returns the sprite name on its Demon child.
	/// </summary>
	static string Failed() { return Spr(WaitDialog("GameOverDialog").transform.Find("Demon")); }

	/// <summary>
	/// The how-to dialog must wait until the fade has ended, and must not show again after a
	/// relaunch once AppData records that it was shown.
	/// </summary>
	[Fact]
	public void Day1HowToPopsUpAfterTheFadeOnTheFirstPlayOnly()
	{
		MainCamera(); AppData.LoadGameData(); TitleHost.Managers();
		// Registers a builder for the scene name, so that LoadSceneWithFade builds day 1.
		UnityEngine.SceneManagement.SceneManager.Register("GameScene1", () => Build<GameScene1>(1));
		CalnoTra.SceneManager.Instance.LoadSceneWithFade("GameScene1", null);
		Engine.RunUntil(() => Object.FindObjectOfType<GameScene1>(), 5);
		// Two frames after the scene exists, the fade is still shown and no HowToDialog is open;
		// once the dialog appears, the fade is gone.
		Engine.Step(2);
		Assert.True(FadeManager.Instance.ShowsFade);
		Assert.Null(Dialog("HowToDialog"));
		Assert.NotNull(WaitDialog("HowToDialog"));
		Assert.False(FadeManager.Instance.ShowsFade);
		Relaunch();
		Load<GameScene1>(1);
		// The first showing was saved, so after the relaunch AppData records it.
		Assert.True(AppData.DidShowFirstHowto);
		Engine.RunFor(2);
		Assert.Null(Dialog("HowToDialog"));
		Assert.Empty(Engine.Exceptions);
	}

	/// <summary>
	/// Day 2: an early tap makes the demon jump twice and then leave; after the ladder is put on
	/// the wall, a tap clears the day through the demon's MoveUp clip.
	/// </summary>
	[Fact]
	public void Day2EarlyTapMakesTheDemonJumpTwiceAndTheLadderLetsTheFriendBeCaught()
	{
		var s = Build<GameScene2>(2); var g = s.As<GameScene2>();
		var panel = Ui("ClearPanel", s.Canvas).transform;
		// Jump carries a Hit event at 0.5 s, so each time the clip plays, the Cue counts one jump;
		// MoveUp ends at 1.3 s in OnFinishedAnimation.
		var demon = Anm("Demon", s.Panel, false, Anim("Jump", 1, "0.5:Hit"), Fin("MoveUp", 1.3f));
		var jumps = demon.gameObject.AddComponent<Cue>();
		// MoveUp's end is relayed to OnFinishedClearAnimation.
		Relay(demon, g.OnFinishedClearAnimation);
		// The friend starts uncatchable, so an early tap is a missed catch and runs
		// DemonJumpAnimation.
		var player = Friend(s, PK.man, false, g.DemonJumpAnimation);
		var ladder = Item<ItemBase>("Ladder", s.Panel, Kind.Stepladder, 250, -250);
		var wall = Tray<ItemTrayBase>("Wall", s.Panel, Kind.Stepladder, 250, 250, g.OnPutStepladderEvent);
		Set(g, "ClearAnimationPanel", panel, "demonAnimator", demon, "clearAnimationSprite", Sprite("DemonClear"), "player", player);
		Engine.Step(1);
		Tap(player);
		Assert.True(demon.gameObject.activeSelf && Guard);
		// At 1.9 s the guard is still up; by 2.1 s two jumps have been counted, the demon is
		// hidden and the guard is down.
		Engine.RunFor(1.9f);
		Assert.True(Guard);
		Engine.RunFor(0.2f);
		Assert.Equal(2, jumps.N);
		Assert.False(demon.gameObject.activeSelf || Guard);
		PickUp(ladder); DragOnto(ladder, wall);
		Tap(player);
		// At 1.2 s the demon has been moved under the clear panel and is playing MoveUp with its
		// own sprite; at 1.4 s, after MoveUp's 1.3 s end event, it shows DemonClear.
		Engine.RunFor(1.2f);
		Assert.Same(panel, demon.transform.parent);
		Assert.Equal(("MoveUp", "Demon"), (Playing(demon), Spr(demon)));
		Engine.RunFor(0.2f);
		Assert.Equal("DemonClear", Spr(demon));
		Assert.Equal("ManLose", Cleared());
		// Clearing day 2 unlocks day 3.
		Assert.Equal(3, AppData.MaxStageNumber);
		Assert.Empty(Engine.Exceptions);
	}

	/// <summary>
	/// Day 3 setup. The water gun can be put on the angry man or on the friend's spot. A tap on the
	/// man goes to OnTouchAngryMan, and a missed catch of the friend goes to OnTouchPlayer.
	/// </summary>
	static (GameScene3, AngryMan, Player, ItemBase, ItemTrayBase, Image) Day3()
	{
		var s = Build<GameScene3>(3); var g = s.As<GameScene3>();
		var water = Anm("Water", s.Panel, false, Fin("ShootAngryMan"), Fin("ShootPlayer"));
		var demon = Anm("Demon", s.Panel, false, Fin("CatchAngryman"), Fin("CatchPlayer"));
		// The demon gets a relay with no listener.
		Relay(demon);
		var man = Man(s, Kind.WaterGun, 0, 300, g.OnShootAngryMan, g.OnTouchAngryMan);
		var player = Friend(s, PK.woman, false, g.OnTouchPlayer);
		var spot = Tray<ItemTrayBase>("PlayerSpot", s.Panel, Kind.WaterGun, -250, 250, g.OnShootPlayer);
		// The water's relay is passed as the scene's water field, while the animator itself goes
		// to waterAnimator.
		Set(g, "player", player, "angryMan", man, "water", Relay(water), "waterAnimator", water, "rock", Img("Rock", s.Panel), "waterGun", Img("WaterGun", s.Panel, false),
			"demon", demon.GetComponent<Image>(), "demonWinImage", Sprite("DemonWin"), "demonLoseImage", Sprite("DemonLose"));
		var gun = Item<ItemBase>("Gun", s.Panel, Kind.WaterGun, 250, -250);
		Engine.Step(1);
		return (g, man, player, gun, spot, demon.GetComponent<Image>());
	}

	/// <summary>
	/// The water on the angry man locks him and the rock; after that a tap on the man does nothing,
	/// and the friend can be caught.
	/// </summary>
	[Fact]
	public void Day3WaterOnTheAngryManLocksHimAndTheRockAndLetsTheFriendBeCaught()
	{
		var (g, man, player, gun, _, demon) = Day3();
		PickUp(gun); DragOnto(gun, man);
		Assert.True(Guard);
		Engine.RunFor(2f);
		// After 2 s the rock takes no raycasts, the man cannot be touched, the water gun is hidden
		// and the guard is down.
		Assert.False(Get<Image>(g, "rock").raycastTarget || man.CanTouch || Get<Image>(g, "waterGun").gameObject.activeSelf || Guard);
		Tap(man);
		// The tap on the locked man must not bring out the demon.
		Assert.False(demon.gameObject.activeSelf);
		Tap(player);
		Assert.Equal("WomanLose", Cleared());
		Assert.Equal("DemonWin", demon.sprite.name);
		Assert.Empty(Engine.Exceptions);
	}

	/// <summary>
	/// Runs three ways: 0 taps the angry man, 1 taps the friend early, and 2 shoots the friend with
	/// the water gun. Each fails with ManLose and the man plays GetAngry.
	/// </summary>
	[Theory, InlineData(0), InlineData(1), InlineData(2)]
	public void Day3TouchingTheAngryManOrTheFriendOrShootingTheFriendFails(int way)
	{
		var (g, man, player, gun, spot, demon) = Day3();
		if (way == 0) Tap(man); else if (way == 1) Tap(player); else { PickUp(gun); DragOnto(gun, spot); }
		Assert.Equal("ManLose", Failed());
		// Only the shot turns the water gun round to y = 180; a tap leaves it at 0.
		Assert.Equal(way < 2 ? 0f : 180f, Get<Image>(g, "waterGun").rectTransform.eulerAngles.y);
		// Only a tap gives the demon DemonLose; after the shot it keeps its own Demon sprite.
		Assert.Equal(way < 2 ? "DemonLose" : "Demon", demon.sprite.name);
		Assert.Equal("GetAngry", Playing(man));
	}

	/// <summary>
	/// Day 4 setup. The scene shows a key command in a dialog, and the four key buttons each send
	/// their index 0 to 3 to OnClickJyuujikeyButton. The friend is hidden in the player box and the
	/// man in the angry-man box.
	/// </summary>
	static (Stage, GameObject, GameObject, int[]) Day4()
	{
		var s = Build<GameScene4>(4); var g = s.As<GameScene4>();
		var dialog = Ui("KeyCommandDialog", s.Prefabs);
		Add<KeyCommandDialog>(dialog, "message", Ui("Message", dialog.transform, typeof(Text)).GetComponent<Text>());
		var friend = Friend(s, PK.man, true, null, false).gameObject;
		var man = Man(s, Kind.None, 0, 300).gameObject;
		man.SetActive(false);
		Set(g, "commandText", Ui("CommandText", s.Canvas, typeof(Text)).GetComponent<Text>(), "keyCommandDialogBase", dialog,
			"playerBox", Box<Box>("PlayerBox", s.Panel, friend, "canTouch", false), "angryManBox", Box<AngryManBox>("ManBox", s.Panel, man, "canTouch", false));
		// Buttons Key0 to Key3 each carry a persistent int listener, with the index as its
		// argument.
		for (int k = 0; k < 4; k++) UnityEventTools.AddIntPersistentListener(Ui("Key" + k, s.Canvas, typeof(Image), typeof(Button)).GetComponent<Button>().onClick, g.OnClickJyuujikeyButton, k);
		Engine.Step(1);
		// The dialog's text is read after one frame, split into lines.
		var lines = Dialog("KeyCommandDialog").GetComponentInChildren<Text>().text.Split('\n');
		// The command is the dialog's last four lines, each mapped to its index in that
		// four-character string; a line that is none of them gives -1.
		return (s, friend, man, lines.Skip(lines.Length - 4).Select(l => "上右下左".IndexOf(l)).ToArray());
	}

	/// <summary>
	/// Presses the buttons in the given order.
	/// </summary>
	static void Keys(Stage s, IEnumerable<int> keys) { foreach (var k in keys) Press(s.Canvas.gameObject, "Key" + k); }

	[Fact]
	public void Day4CommandIsShownThenFadedAndTheRightKeysOpenTheFriendsBox()
	{
		// The command dialog is shown, then faded away; the right four keys show the friend and
		// leave the man hidden.
		var (s, friend, man, keys) = Day4();
		var panel = Get<Image>(FadeManager.Instance, "dialogPanel");
		// Each of the four lines must be one of the key characters.
		Assert.True(keys.All(k => k >= 0));
		Engine.RunFor(2.5f);
		// At 2.5 s the dialog panel is fully opaque; at 3.1 s the dialog is gone and the panel's
		// alpha is 0.5.
		Assert.Equal(1f, panel.color.a);
		Engine.RunFor(0.6f);
		Assert.Null(Dialog("KeyCommandDialog"));
		Assert.Equal(0.5f, panel.color.a);
		Keys(s, keys);
		// The command text echoes the pressed keys as their characters, separated by spaces.
		Assert.Equal(string.Join(" ", keys.Select(k => "上右下左"[k])), Get<Text>(s.Scene, "commandText").text);
		Assert.True(friend.activeSelf);
		Assert.False(man.activeSelf);
		Engine.Step(1);
		Tap(friend.GetComponent<Player>());
		Assert.Equal("ManLose", Cleared());
		Assert.Empty(Engine.Exceptions);
	}

	/// <summary>
	/// false changes the last key; true presses the right four keys and then two more.
	/// </summary>
	[Theory, InlineData(false), InlineData(true)]
	public void Day4AWrongKeyOrSixKeysAngerTheMan(bool sixKeys)
	{
		var (s, friend, man, keys) = Day4();
		// Moves the last key on by one, wrapping from 3 to 0, so the command is always wrong.
		if (!sixKeys) keys[3] = (keys[3] + 1) % 4;
		Keys(s, keys);
		Assert.Equal(sixKeys, friend.activeSelf);
		Assert.Equal(!sixKeys, man.activeSelf);
		// Pressing two more keys shows the angry man even after a correct command.
		Keys(s, new[] { 0, 0 });
		Assert.True(man.activeSelf);
		Assert.Equal("WomanLose", Failed());
	}

	/// <summary>
	/// Day5 assigns these fields so that the test can reach the lure tray and the cats' animators.
	/// </summary>
	ItemTrayBase lure; Animator left, right;

	(Stage, Player, AngryMan) Day5()
	{
		var s = Build<GameScene5>(5); var g = s.As<GameScene5>();
		// The man starts with canPutItem false, so a cola cannot be given to him until the cat has
		// moved.
		var man = Man(s, Kind.Cola, 0, 300, g.OnLureAngryManEvent, null, "canPutItem", false);
		var player = Friend(s, PK.woman, false, g.OnMissCatchPlayer);
		left = Anm("LeftCat", s.Panel, true, Anim("CatWalk", 1), Anim("Cat", 1));
		right = Anm("RightCat", s.Panel, false, Anim("CatWalk", 1), Anim("Cat", 1));
		// The setaria tray has no put listener; a tap on it runs OnLureCatEvent.
		lure = Tray<ItemTrayBase>("Setaria", s.Panel, Kind.Setaria, -250, -250, null, g.OnLureCatEvent);
		Set(g, "player", player, "angryMan", man, "leftRoomCat", left.GetComponent<RectTransform>(), "rightRoomCat", right.GetComponent<RectTransform>(),
			"leftCatAnimator", left, "rightCatAnimator", right);
		return (s, player, man);
	}

	/// <summary>
	/// Day 5: each cat lure moves the cat one step, lasting about 2 s with the guard up. After four
	/// lures a fifth tap does nothing. The first cola then angers the man and moves him; the second
	/// makes the friend catchable and sends the man off.
	/// </summary>
	[Fact]
	public void Day5CatLureStepsTheCatIntoTheRightRoomThenTwoManLuresLetTheFriendBeCaught()
	{
		var (s, player, man) = Day5();
		var colas = new[] { 250, 350 }.Select(x => Item<ItemBase>("Cola", s.Panel, Kind.Cola, x, -250)).ToArray();
		Engine.Step(1);
		PickUp(colas[0]); DragOnto(colas[0], man);
		// The cola given before the man can take items goes back to the first inventory slot.
		Assert.Same(s.Slots[0].transform, colas[0].transform.parent);
		// One lure: a tap on the tray raises the guard, which is down again at 2.1 s.
		void Lure() { Tap(lure); Assert.True(Guard); Engine.RunFor(2.1f); Assert.False(Guard); }
		Lure();
		// After the first lure the left cat stands at (220, 150), playing Cat, and the man still
		// cannot take items.
		Assert.Equal((new Vector3(220, 150), "Cat", false), (left.transform.localPosition, Playing(left), man.CanPutItem));
		Lure();
		Assert.False(left.gameObject.activeSelf);
		// After the second lure the cat has moved to the right room, and the man can take items.
		Assert.True(right.gameObject.activeSelf && man.CanPutItem);
		Lure(); Lure();
		Tap(lure);
		// A fifth tap after four lures raises no guard, and the right cat stays at (400, 0).
		Assert.False(Guard);
		Assert.Equal((new Vector3(400, 0), "Cat"), (right.transform.localPosition, Playing(right)));
		DragOnto(colas[0], man);
		Assert.Equal("GetAngry", Playing(man));
		Engine.RunFor(1.5f);
		// At 1.5 s the man is at (-200, 280), playing AngryMan; the friend cannot be caught yet
		// and the guard is down.
		Assert.Equal((new Vector3(-200, 280), "AngryMan", false, false), (man.transform.localPosition, Playing(man), player.CanCatch, Guard));
		PickUp(colas[1]); DragOnto(colas[1], man);
		// The second cola makes the friend catchable at once; 1.5 s later the man is hidden.
		Assert.True(player.CanCatch);
		Engine.RunFor(1.5f);
		Assert.False(man.gameObject.activeSelf || Guard);
		Tap(player);
		Assert.Equal("WomanLose", Cleared());
		Assert.Empty(Engine.Exceptions);
	}

	(Stage, Player, AngryMan) Day6()
	{
		var s = Build<GameScene6>(6); var g = s.As<GameScene6>();
		var man = Man(s, Kind.Clock, 0, 300, g.OnSurpriseAngryManEvent);
		var player = Friend(s, PK.man, false, g.OnMissCatchPlayer);
		Set(g, "player", player, "angryMan", man);
		return (s, player, man);
	}

	/// <summary>
	/// The clock on the angry man makes the friend catchable at once. The man stays put for 0.7 s,
	/// then by 2.9 s has reached (-500, 400) and is hidden.
	/// </summary>
	[Fact]
	public void Day6SurpriseSendsTheManOffAndLetsTheFriendBeCaught()
	{
		var (s, player, man) = Day6();
		var clock = Item<ItemBase>("Clock", s.Panel, Kind.Clock, 250, -250);
		Engine.Step(1);
		PickUp(clock); DragOnto(clock, man);
		Assert.True(player.CanCatch && Guard);
		Assert.Equal("GetAngry", Playing(man));
		Engine.RunFor(0.7f);
		Assert.Equal(new Vector3(0, 300), man.transform.localPosition);
		Engine.RunFor(2.2f);
		Assert.Equal(new Vector3(-500, 400), man.transform.localPosition);
		Assert.False(man.gameObject.activeSelf || Guard);
		Tap(player);
		Assert.Equal("ManLose", Cleared());
	}

	/// <summary>
	/// On both days an early tap on the uncatchable friend is a missed catch, which angers the man;
	/// the failure dialog shows ManLose on day 5 and WomanLose on day 6.
	/// </summary>
	[Theory, InlineData(5), InlineData(6)]
	public void Days5And6AMissedCatchAngersTheMan(int day)
	{
		var (_, friend, angry) = day == 5 ? Day5() : Day6();
		Engine.Step(1);
		Tap(friend);
		Assert.Equal("GetAngry", Playing(angry));
		Assert.Equal(day == 5 ? "ManLose" : "WomanLose", Failed());
	}

	/// <summary>
	/// Day7 assigns the scene and both trays, which F and the tests read.
	/// </summary>
	GameScene7 g7; ItemTrayBase balloon, tree;

	Stage Day7()
	{
		var s = Build<GameScene7>(7); g7 = s.As<GameScene7>();
		var ball = Anm("Ball", s.Panel, false, Fin("ThrowBall"), Fin("ThrowChestnut"));
		// The right room's ball plays ThrowBallRightRoom or ThrowTennisballToChestnut; each Fin
		// clip ends after 1 s.
		var ballR = Anm("BallRight", s.Panel, false, Fin("ThrowBallRightRoom"), Fin("ThrowTennisballToChestnut"));
		var manR = Man(s, Kind.None, 400, 0);
		manR.gameObject.SetActive(false);
		// The field names ballonItemTray and bassballBall are used as the scene spells them. The
		// balloon takes a chestnut (ThrowChestnut), and the tree takes a baseball
		// (ThrowBassballToChestnut).
		Set(g7, "angryMan", Man(s, Kind.None, -250, 0), "angryManRightRoom", manR, "ballAnimator", ball, "ballRightRoomAnimator", ballR,
			"ballonItemTray", balloon = Tray<ItemTrayBase>("Balloon", s.Panel, Kind.Chestnut, 0, 300, g7.ThrowChestnut),
			"chestnutItemTray", tree = Tray<ItemTrayBase>("Tree", s.Panel, Kind.Baseball, 640, 300, g7.ThrowBassballToChestnut),
			"bassballBall", Sprite("Baseball"), "tennisBall", Sprite("Tennis"), "chestnut", Sprite("Chestnut"), "crackedBalloon", Sprite("Cracked"),
			"demon", Img("Demon", s.Panel, false).gameObject, "demonRightRoom", Img("DemonRight", s.Panel, false).gameObject, "ballAnimationEvent", Relay(ball), "ballToChestnutAnimation", Relay(ballR),
			"chestnutAnimator1", Anm("Nut1", s.Panel, true, Anim("FallDownChestnut", 1)), "chestnutAnimator2", Anm("Nut2", s.Panel, true, Anim("FallDownChestnut2", 1)),
			"player", Friend(s, PK.woman, true, null, false).GetComponent<RectTransform>(), "demonLoseSprite", Sprite("DemonLose"), "demonWinSprite", Sprite("DemonWin"));
		return s;
	}

	/// <summary>
	/// Reads one of the day 7 scene's private fields.
	/// </summary>
	T F<T>(string field) { return Get<T>(g7, field); }

	/// <summary>
	/// The baseball at the tree drops both chestnuts; the chestnut thrown at the balloon cracks it
	/// and brings the friend down to be caught.
	/// </summary>
	[Fact]
	public void Day7BaseballDropsTheChestnutsAndAChestnutCracksTheBalloonAndBringsTheFriendDown()
	{
		var s = Day7();
		var baseball = Item<EventItem>("Baseball", s.Panel, Kind.Baseball, 250, -250);
		var nut = Item<EventItem>("Nut", s.Panel, Kind.Chestnut, 350, -250);
		Engine.Step(1);
		PickUp(baseball); DragOnto(baseball, tree);
		Engine.RunFor(1.5f);
		// At 1.5 s both chestnut animators are playing their fall clips.
		Assert.Equal(("FallDownChestnut", "FallDownChestnut2"), (Playing(F<Animator>("chestnutAnimator1")), Playing(F<Animator>("chestnutAnimator2"))));
		Engine.RunFor(1f);
		// At 2.5 s a Unity object that has been destroyed tests false, so both chestnut animators
		// must be gone; the right-room demon is hidden and the guard is down.
		Assert.False(F<Animator>("chestnutAnimator1") || F<Animator>("chestnutAnimator2") || F<GameObject>("demonRightRoom").activeSelf || Guard);
		PickUp(nut); DragOnto(nut, balloon);
		// The thrown ball shows the chestnut sprite.
		Assert.Equal("Chestnut", Spr(F<Animator>("ballAnimator")));
		Engine.RunFor(2.5f);
		var player = F<RectTransform>("player");
		// At 2.5 s the balloon shows Cracked and accepts no item, right or wrong.
		Assert.Equal(("Cracked", false, false), (Spr(balloon), balloon.CanPutItem, balloon.CanPutWrongItem));
		// The friend has come down to (0, -180) and is shown with the guard down.
		Assert.Equal(new Vector3(0, -180), player.localPosition);
		Assert.True(player.gameObject.activeSelf && !Guard);
		Tap(player);
		Assert.Equal("WomanLose", Cleared());
		Assert.Equal("DemonWin", Spr(F<GameObject>("demon").transform));
		Assert.Empty(Engine.Exceptions);
	}

	/// <summary>
	/// A tennis ball at either target is the wrong ball. The thrown ball shows Tennis, that room's
	/// demon shows DemonLose, and that room's man ends where checked.
	/// </summary>
	[Theory, InlineData(false), InlineData(true)]
	public void Day7AWrongBallOnTheBalloonOrAtTheTreeAngersAMan(bool atTree)
	{
		var s = Day7();
		var tennis = Item<EventItem>("Ball", s.Panel, Kind.Tennis, 250, -250);
		Engine.Step(1);
		PickUp(tennis); DragOnto(tennis, atTree ? tree : balloon);
		Assert.Equal("Tennis", Spr(F<Animator>(atTree ? "ballRightRoomAnimator" : "ballAnimator")));
		Assert.Equal("ManLose", Failed());
		Assert.Equal("DemonLose", Spr(F<GameObject>(atTree ? "demonRightRoom" : "demon").transform));
		// The right-room man moves from x = 400 to 750; the left man stays at (-250, 0).
		Assert.Equal(atTree ? new Vector3(750, 0) : new Vector3(-250, 0), F<AngryMan>(atTree ? "angryManRightRoom" : "angryMan").transform.localPosition);
	}

	(Stage, Player, PlayerBox, ItemBase, ItemTrayBase, Image, GameObject) Day8()
	{
		// Day 8 setup. The egg box holds the hidden friend and starts untouchable. The chest holds
		// the hidden monster. The girl takes the shinai, and the attack clip's end goes to
		// OnFinishedShinaiAttack. Picking up the shinai runs OnGetShinai.
		var s = Build<GameScene8>(8); var g = s.As<GameScene8>();
		var friend = Friend(s, PK.man, true, null, false);
		// With openTouchCount 1, the tests expect two taps after the shinai is picked up before
		// the friend shows.
		var box = Box<PlayerBox>("Egg", s.Panel, friend.gameObject, "canTouch", false, "openTouchCount", 1, "crackBoxSprite", Sprite("Crack"));
		var monster = Img("Monster", s.Panel, false).gameObject;
		var chest = Tray<MonsterBox>("Chest", s.Panel, Kind.Pole, -250, 250);
		var girl = Tray<ItemTrayBase>("Girl", s.Panel, Kind.Shinai, 250, 250, g.OnPutShinai);
		var holder = Img("GirlAttack", s.Panel, false);
		var stick = Anm("Stick", holder.transform, true, Fin("Attack"));
		Relay(stick, g.OnFinishedShinaiAttack);
		var shinai = Item<ItemBase>("Shinai", s.Panel, Kind.Shinai, 250, -250);
		UnityEventTools.AddPersistentListener(shinai.OnGetItem, g.OnGetShinai);
		// The chest's own image swaps to OpenedChest, and its Monster is the hidden monster
		// picture.
		Set(chest, "boxImage", chest.GetComponent<Image>(), "opendBoxSprite", Sprite("OpenedChest"), "monster", monster.AddComponent<Monster>());
		Set(g, "playerBox", box, "monsterBox", chest, "shinaiAnimator", stick, "girlLoseImage", Sprite("GirlLose"));
		Engine.Step(1);
		return (s, friend, box, shinai, girl, holder, monster);
	}

	/// <summary>
	/// Before the shinai is picked up, a tap leaves the egg unchanged; afterwards two taps open it
	/// and show the friend.
	/// </summary>
	[Fact]
	public void Day8ShinaiLetsTheFriendsBoxBeTappedOpen()
	{
		var (_, friend, box, shinai, _, _, _) = Day8();
		Tap(box);
		Assert.Equal("Egg", Spr(box));
		PickUp(shinai);
		Tap(box); Tap(box);
		Assert.True(friend.gameObject.activeSelf);
		Engine.Step(1);
		Tap(friend);
		Assert.Equal("ManLose", Cleared());
	}

	/// <summary>
	/// The shinai put on the girl starts her attack; once it ends at 1.4 s, her picture is
	/// GirlLose, the monster is out and the day fails.
	/// </summary>
	[Fact]
	public void Day8ShinaiOnTheGirlLetsTheMonsterOut()
	{
		var (_, _, _, shinai, girl, holder, monster) = Day8();
		PickUp(shinai); DragOnto(shinai, girl);
		Assert.True(holder.gameObject.activeSelf && Guard);
		Engine.RunFor(1.4f);
		Assert.Equal(("GirlLose", true), (holder.sprite.name, monster.activeSelf));
		Assert.Equal("WomanLose", Failed());
	}

	(Stage, ItemBase, ItemTrayBase, ItemTrayBase, Image, Animator) Day9()
	{
		// Day 9 setup. The remote goes to the TV tray and the video to the deck. The TV cycles
		// through three channel sprites, with a sandstorm in between, and the background can play
		// BlackOut.
		var s = Build<GameScene9>(9); var g = s.As<GameScene9>();
		var tv = Img("Tv", s.Panel);
		var tray = Tray<ItemTrayBase>("TvTray", s.Panel, Kind.TvRemocon, 0, 300, g.OnPutTvRemoconEvent);
		var deck = Tray<ItemTrayBase>("Deck", s.Panel, Kind.Video, -250, 300, g.OnPutVideoEvent);
		var remote = Item<ItemBase>("Remote", s.Panel, Kind.TvRemocon, 250, -250);
		var bg = Anm("Background", s.Canvas, true, Anim("BlackOut", 1));
		Set(g, "tv", tv, "tvRemocon", remote, "gameOverTvSprite", Sprite("TvOver"), "tvSprites", new[] { "Ch1", "Ch2", "Ch3" }.Select(Sprite).ToList(),
			"sandstormTv", Sprite("Sandstorm"), "itemTray", tray, "backgroundAnimator", bg);
		return (s, remote, tray, deck, tv, bg);
	}

	/// <summary>
	/// Each use of the remote shows the sandstorm with the guard up, then the next channel 0.5 s
	/// later. The guard stays up only after the third channel, and the day then clears.
	/// </summary>
	[Fact]
	public void Day9ThreeRemoteUsesChangeTheChannelThriceAndClearTheDay()
	{
		var (_, remote, tray, _, tv, _) = Day9();
		Engine.Step(1);
		var seen = new List<string>();
		for (int i = 0; i < 3; i++)
		{
			// The same remote item is picked up and put on the tray again on every pass.
			PickUp(remote); DragOnto(remote, tray);
			Assert.Equal(("Sandstorm", true), (tv.sprite.name, Guard));
			Engine.RunFor(0.5f);
			seen.Add(tv.sprite.name + Guard);
		}
		// The guard is recorded after each channel: down after Ch1 and Ch2, still up after Ch3.
		Assert.Equal(new[] { "Ch1False", "Ch2False", "Ch3True" }, seen);
		Assert.Equal("WomanLose", Cleared());
		Assert.Empty(Engine.Exceptions);
	}

	/// <summary>
	/// true puts the video in the deck, which fails at once with the TvOver picture. false puts a
	/// stone on the TV tray, which blacks the room out with no failure dialog within 3 s.
	/// </summary>
	[Theory, InlineData(false), InlineData(true)]
	public void Day9TheVideoFailsAndAWrongItemBlacksTheRoomOut(bool video)
	{
		var (s, _, tray, deck, tv, bg) = Day9();
		var item = Item<EventItem>("Thing", s.Panel, video ? Kind.Video : Kind.Stone, 350, -250);
		Engine.Step(1);
		PickUp(item); DragOnto(item, video ? deck : tray);
		if (video) { Assert.Equal("TvOver", tv.sprite.name); Assert.Equal("ManLose", Failed()); return; }
		// The wrong item leaves the sandstorm, plays BlackOut, hides the TV tray and keeps the
		// guard up.
		Assert.Equal(("Sandstorm", "BlackOut", false, true), (tv.sprite.name, Playing(bg), tray.gameObject.activeSelf, Guard));
		Engine.RunFor(3);
		Assert.Null(Dialog("GameOverDialog"));
	}

	/// <summary>
	/// Day 10 runs on the base scene without stage rules: the closet box holds the hidden key, and
	/// the door's put listener is a Cue that shows the hidden friend.
	/// </summary>
	[Fact]
	public void Day10BoxItemCatchAndClearOnTheBaseScene()
	{
		var s = Build<GameScene10>(10);
		var key = Item<ItemBase>("Key", s.Panel, Kind.Key, 250, -250);
		key.gameObject.SetActive(false);
		// Tapping the closet box is expected to show the key inside it.
		var box = Box<Box>("Closet", s.Panel, key.gameObject);
		var cue = new GameObject("Cue").AddComponent<Cue>();
		cue.Target = Friend(s, PK.man, true, null, false).gameObject;
		// Putting the key on the door calls Cue.Hit, which shows the friend.
		var door = Tray<ItemTrayBase>("Door", s.Panel, Kind.Key, 0, 300, cue.Hit);
		Engine.Step(1);
		Tap(box);
		Engine.Step(1);
		PickUp(key); DragOnto(key, door);
		Assert.True(cue.Target.activeSelf);
		Engine.Step(1);
		Tap(cue.Target.transform);
		Assert.Equal("ManLose", Cleared());
		// Clearing day 10 unlocks day 11.
		Assert.Equal(11, AppData.MaxStageNumber);
		Assert.Empty(Engine.Exceptions);
	}
}
