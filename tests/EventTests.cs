using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class EventTests : GameTest
{
	static void Place(float x, float yaw)
	{
		Obj("Player").transform.position = new Vector3(x, 0, 0);
		Obj("Player").transform.eulerAngles = new Vector3(0, yaw, 0);
	}

	void Use(string item, string wait)
	{
		Do("tap Player Menu", "wait 0.5", "tap Menu Item", "tap Menu ItemChoose " + item, "tap Menu ItemUse", "wait " + wait);
	}

	/// The check button shows near an event object, at its furthest too; Check stops the player and starts the event.
	[Fact]
	public void CheckButtonShowsNearAnEventAndCheckStartsIt()
	{
		Ready();
		Assert.False(Obj("CheckButton").activeSelf);
		Obj("Player").transform.position = new Vector3(0, 0, 0.82f);
		Do("tap Player MoveToForward");
		Assert.True(Obj("CheckButton").activeSelf);
		Do("tap Player Check");
		Assert.Equal(0, Get<CharaController>("Player").moveDirection.z);
		Assert.Equal("ReadNote", Scene().cutSceneName);
		Assert.True(Scene().isStart);
	}

	/// The trap starts on walking in while its flag holds, and not again once the flag is set.
	[Fact]
	public void WalkInEventStartsOnlyWhileItsFlagHolds()
	{
		Ready();
		Place(-1.5f, 270);
		Do("tap Player MoveToForward", "wait 1");
		Assert.Equal("Trap", Scene().cutSceneName);
		Assert.Contains("color (1.00, 0.00, 0.00", Engine.GuiLog[0]);
		Do("wait 5");
		Assert.False(Scene().isStart);
		Assert.Equal(1, Flag("TrapDone"));
		Place(-1.5f, 270);
		Do("tap Player MoveToForward", "wait 1");
		Assert.False(Scene().isStart);
	}

	/// A collision event with no flag starts its script on enter, stay or exit.
	[Theory]
	[InlineData("enter")]
	[InlineData("stay")]
	[InlineData("exit")]
	public void CollisionEventWithoutFlagStartsItsScript(string when)
	{
		Ready();
		OnEvent barrel = Get<OnEvent>("Barrel");
		barrel.confirmFlag = string.Empty;
		barrel.isCollisionEnter = when == "enter";
		barrel.isCollisionStay = when == "stay";
		barrel.isCollisionExit = when == "exit";
		Place(-5.5f, 270);
		Do("tap Player MoveToForward", "wait 1", "tap Player MoveToBack", "wait 1");
		Assert.DoesNotContain(Lines, l => l.StartsWith("[error]"));
		Assert.Equal("Barrel", Scene().cutSceneName);
		Assert.True(Scene().isStart);
	}

	/// A jump event fires only while the player falls inside it.
	[Fact]
	public void JumpEventStartsOnTheWayDown()
	{
		Ready();
		Place(-11, 270);
		Do("wait 0.5");
		Assert.False(Scene().isStart);
		Do("tap Player Jump", "wait 1");
		Assert.Equal("JumpFound", Scene().cutSceneName);
		Assert.Equal(1, Flag("JumpDone"));
	}

	/// The platform starts its script when the named object leaves it, once (flag list), and while one of its OR flags holds.
	[Fact]
	public void ExitEventWaitsForTheNamedObjectAndItsFlags()
	{
		Ready();
		OnEvent platform = Get<OnEvent>("Platform");
		platform.confirmOrFlags = new[] { "TrapDone", "JumpDone" };
		platform.confirmOrValues = new[] { 1, 1 };
		Transform well = Obj("Well").transform;
		well.position = new Vector3(0, 0, -3);
		Do("wait 0.2");
		well.position = new Vector3(0, 0, 5);
		Do("wait 0.2");
		Assert.False(Scene().isStart);
		Transform crate = Obj("Crate").transform;
		crate.position = new Vector3(0, 0, -5);
		Do("wait 0.2");
		Assert.False(Scene().isStart);
		FlagManager.Instance.SetFlag("JumpDone", 1);
		crate.position = new Vector3(0, 0, -3);
		Do("wait 0.2");
		crate.position = new Vector3(0, 0, -5);
		Do("wait 0.2");
		Assert.Equal("CrateMoved", Scene().cutSceneName);
		Do("wait 2.5");
		crate.position = new Vector3(0, 0, -3);
		Do("wait 0.2");
		crate.position = new Vector3(0, 0, -5);
		Do("wait 0.2");
		Assert.False(Scene().isStart);
	}

	/// Objects hide at flag -1, show at -2, and saved ones come back where they were left.
	[Fact]
	public void EventObjectsHideShowAndComeBackWhereLeft()
	{
		Ready();
		Assert.False(Obj("SecretBox").activeSelf);
		Obj("Gate").transform.position = new Vector3(3, 0, 15);
		Obj("Gate").transform.eulerAngles = new Vector3(0, 45, 0);
		Get<OnEvent>("Gate").isPositionSave = true;
		Do("tap EventObjects SaveObjectPosition");
		FlagManager.Instance.SetFlag("SecretBoxFlag", -2);
		FlagManager.Instance.SetFlag("NoteFlag", -1);
		Engine.LoadScene("Exterior");
		Do("wait 0.1");
		Assert.True(Obj("SecretBox").activeSelf);
		Assert.False(Obj("Note").activeSelf);
		Assert.Equal(new Vector3(3, 0, 15), Obj("Gate").transform.position);
		Assert.Equal(45, Obj("Gate").transform.eulerAngles.y, 2);
	}

	/// A tile slides only into the empty square; the solved order plays its script; Cancel gives back control.
	[Fact]
	public void SlidingPuzzleSolvesAndCancels()
	{
		Ready();
		Place(7.8f, 90);
		Do("tap Player Check", "wait 0.3");
		Assert.True(Obj("PuzzleCanvas").activeSelf && Obj("PuzzleCamera").activeSelf);
		Do("tap Puzzle PushButton 0", "wait 0.4");
		Assert.Equal(new Vector3(9, 1.5f, 2), Obj("0").transform.position);
		Do("tap Puzzle Cancel");
		Assert.True(Obj("MainCamera").activeSelf && Obj("UI").activeSelf);
		Do("tap Player Check", "wait 0.3");
		foreach (int n in new[] { 7, 4, 5, 8 }) Do("tap Puzzle PushButton " + n, "wait 0.4");
		Assert.Equal(new Vector3(9 + 0.79f, 1.5f - 0.478f, 2), Obj("4").transform.position);
		Assert.Equal("Room013GetZippo", Scene().cutSceneName);
		Assert.Equal(1, Flag("PuzzleSolved"));
		Do("wait 1");
		Assert.Equal(1, ItemManager.Instance.items["Zippo"].flagValue);
	}

	/// Dials turn round 9 to 0, keep their digits in flags across a load, and the answer opens the lock.
	[Fact]
	public void DialTurnsRoundKeepsItsDigitsAndOpensOnTheAnswer()
	{
		Ready();
		FlagManager.Instance.SetFlag("Scene001LeftPanelFrag", 9);
		Engine.LoadScene("Exterior");
		Do("wait 0.1");
		Assert.True(Obj("LeftPanel").transform.GetChild(9).gameObject.activeSelf);
		Place(11, 90);
		Do("tap Player Check", "wait 0.3");
		Assert.True(Obj("DialCanvas").activeSelf && Obj("DialCamera").activeSelf);
		Do("tap Dial PressButton left", "wait 0.6");
		Assert.Equal(0, Flag("Scene001LeftPanelFrag"));
		Assert.True(Obj("LeftPanel").transform.GetChild(0).gameObject.activeSelf);
		Do("tap Dial PressButton left", "wait 0.6", "tap Dial PressButton right", "wait 0.6");
		Assert.Equal("DialOpen", Scene().cutSceneName);
		Assert.False(Obj("DialCanvas").activeSelf);
		Do("wait 2");
		Assert.Equal(1, Flag("DialSolved"));
		Assert.Equal("dead", Get<Animator>("zombiePatrol").state);
	}

	/// The list holds the items held; one finger turns the model, two zoom it within 0.5 to 4 times.
	[Fact]
	public void ItemListShowsHeldItemsAndTheViewTurnsAndZooms()
	{
		Ready();
		Do("tap Player Menu", "wait 0.5", "tap Menu Item");
		Assert.Equal(1, Obj("ItemList").transform.childCount);
		Assert.Equal("Gas can", Obj("ItemList").GetComponentInChildren<Text>().text);
		Do("tap Button(Clone) onClick");
		Assert.Equal("A can full of gasoline.\nZombies are drawn to its smell.\n", Get<Text>("ItemText").text);
		Transform can = Obj("Gascan(Clone)").transform;
		Assert.Equal(new Vector3(2, 2, 2), can.localScale);
		Do("touch began 100 100", "tap ItemView SetTouch", "touch moved 150 100", "touch ended 150 100", "tap ItemView RemoveTouch");
		Assert.Equal(310, can.eulerAngles.y, 2);
		string[] pinch = { "touch began 100 100", "tap ItemView SetTouch", "touch began 100 100 began 200 100", "tap ItemView SetTouch" };
		string[] lift = { "touch stationary 100 100 ended 300 100", "tap ItemView RemoveTouch", "touch ended 100 100", "tap ItemView RemoveTouch" };
		Do(pinch);
		Do("touch moved 100 100 moved 300 100");
		Assert.Equal(4, can.localScale.x, 0);
		Do("touch moved 100 100 moved 900 100");
		Assert.Equal(8, can.localScale.x, 2);
		Do(lift);
		Do(pinch);
		Do("touch moved 100 100 moved 101 100");
		Assert.Equal(1, can.localScale.x, 2);
		Do(lift);
		Do("tap Menu ItemBack true", "wait 0.1");
		Assert.Equal(0, Obj("ItemView").transform.childCount);
		Assert.Equal("", Get<Text>("ItemText").text);
	}

	/// A held-out item plays the matching event, and the next one with no match plays NothingItemEvent.
	[Fact]
	public void HeldOutItemPlaysItsEventThenNothingWhereNoneMatches()
	{
		Ready();
		ItemManager.Instance.SetValue("Zippo", 1);
		ItemManager.Instance.SetValue("Memo", 1);
		Place(2.1f, 90);
		Use("Zippo", "1.5");
		Assert.Equal("LightCandle", Scene().cutSceneName);
		Assert.Equal(1, Flag("CandleLit"));
		Do("wait 5");
		int mark = Mark();
		Use("Memo", "1.5");
		Assert.Equal("NothingItemEvent", Scene().cutSceneName);
		Assert.True(Printed("[sound] cancel", mark));
	}

	/// Self-use items play their own scripts: Medicine heals, the gas can is set down and draws the zombies.
	[Fact]
	public void SelfUseItemsPlayTheirOwnScripts()
	{
		Ready();
		CharaController chara = Get<CharaController>("Player");
		chara.life = 1;
		ItemManager.Instance.SetValue("Medicine", 1);
		Use("Medicine", "2");
		Assert.Equal(2, chara.life);
		Assert.Equal(0, ItemManager.Instance.items["Medicine"].flagValue);
		Use("Gascan", "0.5");
		Transform can = Obj("Gascan(Clone)").transform;
		Assert.Equal("EventObjects", can.parent.name);
		Assert.Equal(can.position, Get<NavMeshAgent>("zombieRadar").destination);
		Assert.Equal(0, ItemManager.Instance.items["Gascan"].flagValue);
	}
}
