// Stage mechanics: boxes, items and trays, rooms, catching the friend, clear and failure, Pool.
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static Builders;
using static StageKit;
using Kind = ItemBase.ItemKind;

public class StageMechanicsTests : World
{
	[Fact]
	public void ItemTakenThenDraggedOntoItsTrayFiresThePutEvent()
	{
		var s = Build<GameScene>(3);
		int got = 0; var put = Probe.New();
		var item = Item<ItemBase>("Cola", s.Panel, Kind.Cola, 100, 100);
		item.OnGetItem.AddListener(() => got++);
		var tray = Tray<ItemTrayBase>("Dish", s.Panel, Kind.Cola, 300, 200, put.Hit);
		Engine.Step(1);
		Tap(item);
		var dialog = WaitDialog("GetItemDialog");
		Assert.Equal("Cola", dialog.transform.Find("Item").GetComponent<Image>().sprite.name);
		Assert.Same(s.Slots[0].transform, item.transform.parent);
		Press(dialog, "CloseButton");
		Engine.Step(1);
		Assert.Equal(1, got);
		DragOnto(item, tray);
		Assert.Same(tray.transform, item.transform.parent);
		Assert.Equal(1, put.Count);
		Assert.Empty(Engine.Exceptions);
	}

	[Fact]
	public void CatchingTheFriendClearsTheDayAndSavesProgress()
	{
		var s = Load<GameScene>(10);
		var player = Player(s.Panel, Player.PlayerKind.man);
		Engine.Step(1);
		Tap(player);
		var dialog = WaitDialog("GameClearDialog"); Assert.True(Engine.Exceptions.Count == 0, string.Join("\n", Engine.Exceptions));
		Assert.Equal("PlayerLose", player.GetComponent<Image>().sprite.name);
		Assert.Equal(11, AppData.MaxStageNumber);
		Assert.True(AppData.CanDisplayReview);
		Assert.Equal(1, AppData.TodaysClearCount);
		Assert.Equal("ManLose", dialog.transform.Find("Player").GetComponent<Image>().sprite.name);
		Assert.Contains("seWin", Se());
		Assert.Empty(Engine.Exceptions);
	}
}
