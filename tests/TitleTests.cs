/*
 * Covers the title screen: New Game clearing earlier state, the save list and load prompt,
 * restoring a save, the delayed outbound links, the option fade, exiting with ads, and the
 * ending's return to a title that still works. Restart resets the engine and starts the host again
 * without removing the harness's save folder, so anything saved before it can still be loaded.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class TitleTests : GameTest
{
	static string Text(string name) { return Get<Text>(name).text; }

	static void Restart()
	{
		Engine.Reset();
		Host.Start();
	}

	[Fact]
	public void NewGameResetsStateFadesAndOpensExteriorOnce()
	{
		// Flags, items, saved object positions and play time are all set before New Game, and New
		// Game must clear each of them.
		FlagManager.Instance.SetFlag("WellLooks", 4);
		ItemManager.Instance.SetValue("Zippo", 1);
		ObjectPositionManager.Instance.SetEventObject("ExteriorGate", new Position_Angle());
		GameTimer.Instance.totalTime = 50;
		// New Game is tapped twice, but the door sound plays once and the door swings open, so the
		// second tap starts nothing.
		Do("tap TitleMenu NewGame", "tap TitleMenu NewGame", "wait 2");
		Assert.Single(Lines, l => l.StartsWith("[sound] olddoor"));
		Assert.InRange(Obj("LeftDoor").transform.eulerAngles.y, 280, 340);
		Assert.Equal(0, FlagManager.Instance.flags["WellLooks"]);
		Assert.Equal(0, ItemManager.Instance.items["Zippo"].flagValue);
		Assert.Empty(ObjectPositionManager.Instance.eventObjects);
		Assert.Equal(0, GameTimer.Instance.totalTime);
		Assert.True(GameTimer.Instance.startTime > 0);
		Do("wait 2.1");
		// After the fade the screen is fully black and a loading label is drawn, and it gains a
		// dot by the next second.
		Assert.Contains("color (0.00, 0.00, 0.00, 1.00)", Engine.GuiLog[0]);
		Assert.Contains(Engine.GuiLog, l => l.StartsWith("Label \"NowLoading\""));
		Do("wait 1");
		Assert.Contains(Engine.GuiLog, l => l.StartsWith("Label \"NowLoading.\""));
		Do("wait 5");
		Assert.Single(Lines, l => l == "[scene] Exterior");
		Assert.DoesNotContain(Lines, l => l.StartsWith("[error]"));
	}

	[Fact]
	public void LoadListShowsSavedSlotsAndConfirmPromptTakesTheNumber()
	{
		// 3725.9 seconds shows as 01:02:05: 3600 + 120 + 5, with the fraction dropped.
		SaveManager.Save(SaveManager.SAVEDATA + "3", new SaveData { dateTime = "2024/01/02  03:04", sleepTime = 3725.9f });
		Do("tap TitleMenu LoadGame");
		Assert.Equal("2024/01/02  03:04", Text("Load3Date"));
		Assert.Equal("01:02:05", Text("Load3Time"));
		Assert.Equal("No Data", Text("Load1Date"));
		int mark = Mark();
		// Slot 1 has no data, so confirming it opens no panel and plays no sound.
		Do("tap TitleMenu LoadGameConfirm 1");
		Assert.False(Obj("LoadConfirmPanel").activeSelf);
		Assert.False(Printed("[sound]", mark));
		Do("tap TitleMenu LoadGameConfirm 3");
		Assert.Equal("3番のデータをロードしますか？", Text("LoadConfirmText"));
		Do("tap TitleMenu LoadGameConfirmNo", "tap TitleMenu LoadGameCancel");
		Assert.Equal("番のデータをロードしますか？", Text("LoadConfirmText"));
		Assert.False(Obj("LoadPanel").activeSelf);
		Assert.True(Obj("ButtonPanel").activeSelf);
	}

	/// Saved state comes back in the scene the load opens, and only there: a later scene change starts fresh.
	[Fact]
	public void LoadRestoresTheSaveInTheSceneItOpensOnly()
	{
		NewGame();
		Do("wait 4", "tap Player MoveToForward", "wait 2", "tap Player Stop", "tap CameraManager ChangeCamera SubCamera");
		Get<CharaController>("Player").Damage(1, "aa");
		Get<ZombieController>("zombieCrawl").Damage(1, "");
		FlagManager.Instance.SetFlag("WellLooks", 3);
		ItemManager.Instance.SetValue("Zippo", 1);
		Obj("Gate").transform.position = new Vector3(2, 0, 15);
		Get<OnEvent>("Gate").isPositionSave = true;
		Do("wait 1.5", "tap Player Menu", "wait 0.5", "tap Menu Save", "tap Menu SaveConfirm 1", "tap Menu SaveConfirmYes");
		Vector3 player = Obj("Player").transform.position, zombie = Obj("zombieCrawl").transform.position;
		float time = GameTimer.Instance.totalTime;
		Restart();
		// Right after the load the right door is already turning open.
		Do("tap TitleMenu LoadGame", "tap TitleMenu LoadGameConfirm 1", "tap TitleMenu LoadGameConfirmYes", "wait 1");
		Assert.InRange(Obj("RightDoor").transform.eulerAngles.y, 20, 80);
		Do("wait 6");
		// Exterior is counted twice: once for the first game and once for the load.
		Assert.Equal(2, Lines.Count(l => l == "[scene] Exterior"));
		Assert.Equal(player, Obj("Player").transform.position);
		Assert.Equal(2f, Get<CharaController>("Player").life);
		Assert.True(Obj("SubCamera").activeSelf);
		Assert.False(Obj("MainCamera").activeSelf);
		Assert.Equal(3, FlagManager.Instance.flags["WellLooks"]);
		Assert.Equal(1, ItemManager.Instance.items["Zippo"].flagValue);
		Assert.True(Get<ZombieController>("zombieCrawl").isDead);
		Assert.Equal(zombie, Obj("zombieCrawl").transform.position);
		Assert.Equal(time, GameTimer.Instance.totalTime);
		Assert.Equal(new Vector3(2, 0, 15), Obj("Gate").transform.position);
		// Leaving Exterior and coming back drops the loaded state: the player is at the origin
		// with life 3 and the main camera is on.
		Do("tap CutScene SetStart DoorToScene002", "wait 5", "tap CutScene SetStart DoorToExterior", "wait 5");
		Assert.Equal(Vector3.zero, Obj("Player").transform.position);
		Assert.Equal(3f, Get<CharaController>("Player").life);
		Assert.True(Obj("MainCamera").activeSelf);
	}

	[Fact]
	public void LinksOpenAfterHalfASecondAndOsusumeCallsThePlugin()
	{
		Do("tap TitleMenu MyGames", "tap TitleMenu Review", "tap TitleMenu Osusume", "wait 0.3");
		// None of the three links opens before half a second has passed; all three have opened by
		// the 0.5-second mark.
		Assert.False(Printed("[url]") || Printed("[android]"));
		Do("wait 0.2");
		Assert.True(Printed("[url] http://lorvirex.example/qg/escape_games.html"));
		Assert.True(Printed("[url] https://play.google.com/store/apps/details?id=jp.lorvirex.zombiemanor"));
		Assert.True(Printed("GameFeatAppController.show(com.unity3d.player.UnityPlayer.currentActivity)"));
	}

	[Fact]
	public void OptionFadesRedToHalfCover()
	{
		Do("tap TitleMenu Option", "wait 2.5");
		// The option cover fades in toward an orange-red and ends as a single draw at alpha 0.50.
		Assert.Contains("color (1.00, 0.13, 0.00, 0.2", Engine.GuiLog[0]);
		Do("wait 3");
		Assert.Equal("DrawTexture (0,0,2160,1080) color (1.00, 0.13, 0.00, 0.50)", Engine.GuiLog.Single());
	}

	[Fact]
	public void ExitShowsInterstitialThenClosesAdsAndQuits()
	{
		Do("tap TitleMenu ExitConfirm", "wait 0.6");
		Assert.True(Printed("[ad] interstitial shown"));
		Assert.True(Obj("ExitConfirmPanel").activeSelf);
		Do("tap TitleMenu ExitCancel");
		Assert.False(Obj("ExitConfirmPanel").activeSelf);
		Assert.True(Obj("ButtonPanel").activeSelf);
		// Exit destroys both ads within 1.9 seconds and requests the quit only in the next 0.2
		// seconds.
		Do("tap TitleMenu Exit", "wait 1.9");
		Assert.True(Printed("[ad] banner destroyed") && Printed("[ad] interstitial destroyed"));
		Assert.False(Engine.QuitRequested);
		Do("wait 0.2");
		Assert.True(Engine.QuitRequested);
	}

	/// Escape leads to the Ending; its GotoTitle opens a Title whose duplicate managers give way to the kept ones.
	[Fact]
	public void EndingShowsClearTimeSharesItAndReturnsToAWorkingTitle()
	{
		NewGame();
		Do("tap CutScene SetStart Escape", "wait 11");
		string time = GameTimer.Instance.GetSleepTime();
		Assert.Equal("クリアタイム：" + time, Text("ClearTime"));
		Do("tap Ending Tweet");
		// The shared text carries the clear time with ':' encoded as %3a, followed by a newline
		// encoded as %0a.
		Assert.True(Printed("[url] http://twitter.com/intent/tweet?text=") && Printed(time.Replace(":", "%3a") + "%0ahttps"));
		Do("tap Ending GotoTitle", "wait 5");
		Assert.True(Printed("[sound stop] goro05f"));
		// The title opened from the ending has one manager container and has created its banner
		// only once, and its exit prompt plays a single ok sound.
		Assert.Single(Engine.AllObjects, o => o.name == "ManagerContainer");
		Assert.Single(Lines, l => l.StartsWith("[ad] banner created"));
		int mark = Mark();
		Do("tap TitleMenu ExitConfirm", "wait 0.6");
		Assert.Single(Lines.Skip(mark), l => l.StartsWith("[sound] ok"));
		Assert.True(Printed("[ad] interstitial shown", mark));
	}
}
