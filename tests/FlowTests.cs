/*
 * Drives the in-game menu, save slots, the return-to-title prompt, scene changes, screen fades and
 * sound through the shared harness, and judges the results from printed lines, the GUI draw log
 * and the manager singletons. The gameplay tests first call Play, which presses New Game on the
 * title and waits 13 seconds. The fade and sound tests skip Play and call the managers directly
 * while the title is up.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class FlowTests : GameTest
{
	/// <summary>
	/// Reads the alpha from the first GUI draw entry: the text after its last space, less a
	/// trailing ')', parsed with the invariant culture, so "... color (1.00, 0.00, 0.00, 0.50)"
	/// gives 0.5. An empty log makes First throw.
	/// </summary>
	static float Alpha() { string l = Engine.GuiLog.First(); return float.Parse(l.Substring(l.LastIndexOf(' ') + 1).TrimEnd(')'), System.Globalization.CultureInfo.InvariantCulture); }

	/// <summary>
	/// Finds the manager's first AudioSource whose clip has this name; First throws if no source
	/// has it.
	/// </summary>
	static AudioSource Source(string clip) { return SoundManager.Instance.sources.First(s => s.clip.name == clip); }

	void Play() { Do("tap TitleMenu NewGame", "wait 13"); }

	[Fact]
	public void MenuPausesWithBannerAndBackResumes()
	{
		Play();
		int mark = Mark();
		Do("tap Player Menu", "wait 0.5");
		Assert.True(Printed("[sound] menu", mark) && Printed("[ad] banner shown", mark));
		Assert.True(Obj("MenuCamera").activeSelf && Obj("MenuGroup").activeSelf);
		Assert.False(Obj("MainCamera").activeSelf || Obj("UI").activeSelf);
		Assert.True(Get<Pausable>("Pausable").pausing);
		// While the menu is open the game timer is stopped: startTime is 0 and totalTime must not
		// grow during the 2-second wait, which is checked after Back.
		Assert.Equal(0, GameTimer.Instance.startTime);
		float played = GameTimer.Instance.totalTime;
		Do("wait 2");
		mark = Mark();
		Do("tap Menu Back", "wait 0.5");
		Assert.Equal(played, GameTimer.Instance.totalTime);
		Assert.True(GameTimer.Instance.startTime > 0);
		Assert.True(Printed("[ad] banner hidden", mark));
		Assert.True(Obj("MainCamera").activeSelf && Obj("UI").activeSelf);
		Assert.False(Obj("MenuCamera").activeSelf || Obj("MenuGroup").activeSelf);
		Assert.False(Get<Pausable>("Pausable").pausing);
	}

	/// A slot saved in the menu is listed there and, after a restart, in the title's load list.
	[Fact]
	public void SaveFillsTheSlotAndOutlivesARestart()
	{
		Play();
		Do("tap Player Menu", "wait 0.5", "tap Menu Save", "tap Menu SaveConfirm 2");
		// The prompt carries the chosen slot number while it is open, and drops it again after No
		// or Yes.
		Assert.Equal("2番にセーブしますか？", Get<Text>("SaveConfirmText").text);
		Do("tap Menu SaveConfirmNo");
		Assert.Equal("番にセーブしますか？", Get<Text>("SaveConfirmText").text);
		Assert.Equal("No Data", Get<Text>("Save2Date").text);
		Do("tap Menu SaveConfirm 2", "tap Menu SaveConfirmYes");
		Assert.Equal("番にセーブしますか？", Get<Text>("SaveConfirmText").text);
		Assert.True(Obj("SaveSuccess").activeSelf);
		string date = Get<Text>("Save2Date").text;
		// Expects a four-digit year, two-digit fields split by any non-digit, and two spaces
		// between date and time; the play time must fall between 10 and 19 seconds.
		Assert.Matches(@"^\d{4}\D\d\d\D\d\d  \d\d\D\d\d$", date);
		Assert.Matches("^00:00:1[0-9]$", Get<Text>("Save2Time").text);
		Do("tap Menu SaveSuccessOK", "tap Menu SaveBack");
		Assert.False(Obj("SaveSuccess").activeSelf || Obj("SaveGroup").activeSelf);
		// Reset followed by Start stands for a relaunch; the harness's save folder is kept, so the
		// title's load list must read the same date back.
		Engine.Reset();
		Host.Start();
		Do("tap TitleMenu LoadGame");
		Assert.Equal(date, Get<Text>("Load2Date").text);
	}

	[Fact]
	public void TitleConfirmNoClosesAndYesResetsTimerAndOpensTitle()
	{
		Play();
		Do("tap Player Menu", "wait 0.5", "tap Menu TitleConfirm", "tap Menu TitleConfirmNo");
		Assert.False(Obj("TitleConfirm").activeSelf);
		Do("tap Menu TitleConfirm", "tap Menu TitleConfirmYes");
		// Yes clears the play time at once; the switch to Title only shows up in the printed lines
		// after the wait.
		Assert.Equal(0, GameTimer.Instance.totalTime);
		Do("wait 6");
		Assert.Equal("[scene] Title", Lines.Last(l => l.StartsWith("[scene]")));
		Assert.True(Obj("ButtonPanel").activeSelf);
		Assert.Equal("[ad] banner shown", Lines.Last(l => l.StartsWith("[ad] banner")));
	}

	/// The long form carries the player into Scene002 (no saving there); the short form returns to Exterior's kept objects.
	[Fact]
	public void SceneChangeCarriesPlayerAndKeepsObjectsPerScene()
	{
		Play();
		// Life drops to 1.5 here, and the assertions after the scene change expect that value to
		// be carried into Scene002.
		Get<CharaController>("Player").Damage(1.5f, "aa");
		Get<ZombieController>("zombieCrawl").Damage(1, "");
		Obj("Gate").transform.position = new Vector3(2, 0, 15);
		Get<OnEvent>("Gate").isPositionSave = true;
		Do("wait 1.5", "tap Player SwitchRun", "tap CutScene SetStart DoorToScene002", "wait 2.5");
		Assert.Contains(Engine.GuiLog, l => l.StartsWith("Label \"NowLoading"));
		Do("wait 2.5");
		Assert.Equal("[scene] Scene002", Lines.Last(l => l.StartsWith("[scene]")));
		Assert.Equal(new Vector3(-3, 0, 5), Obj("Player").transform.position);
		Assert.Equal(90f, Obj("Player").transform.eulerAngles.y, 3);
		Assert.True(Obj("SubCamera").activeSelf);
		Assert.False(Obj("MainCamera").activeSelf);
		Assert.True(Get<CharaController>("Player").isRun && Obj("RunButton").activeSelf);
		Assert.Equal(1.5f, Get<CharaController>("Player").life);
		Assert.Equal("runYellow", Get<Image>("RunButton").sprite.name);
		// Exterior's saved Gate position is not applied in Scene002, and the crawling zombie is
		// alive there; both come back when Exterior is entered again.
		Assert.Equal(new Vector3(0, 0, 15), Obj("Gate").transform.position);
		Assert.False(Get<ZombieController>("zombieCrawl").isDead);
		// Saving is refused in Scene002: CantSave opens and the slot list does not.
		Do("tap Player Menu", "wait 0.5", "tap Menu Save");
		Assert.True(Obj("CantSave").activeSelf);
		Assert.False(Obj("SaveGroup").activeSelf);
		Do("tap Menu CantSaveOK", "tap Menu Back", "wait 0.5", "tap CutScene SetStart DoorToExterior", "wait 5");
		Assert.Equal("[scene] Exterior", Lines.Last(l => l.StartsWith("[scene]")));
		Assert.Equal(new Vector3(2, 0, 15), Obj("Gate").transform.position);
		Assert.True(Get<ZombieController>("zombieCrawl").isDead);
		Assert.Equal(Vector3.zero, Obj("Player").transform.position);
	}

	/// Every LoadLevel form covers the screen before the load and uncovers it after.
	[Theory]
	[InlineData(4)]
	[InlineData(5)]
	[InlineData(9)]
	public void LoadLevelFadesOutLoadsAndFadesIn(int form)
	{
		FadeManager fade = FadeManager.Instance;
		// The three forms take four, five and nine arguments; each one fades to red over 1 second
		// and loads GameOver.
		if (form == 4) fade.LoadLevel("GameOver", 1f, "ff0000", false);
		else if (form == 5) fade.LoadLevel("GameOver", 1f, 1f, "ff0000", false);
		else fade.LoadLevel("GameOver", 1f, 1f, "ff0000", false, new float[] { 1, 0, 2, 90 }, "GameOverCamera", false, 3);
		Do("wait 0.5");
		// Halfway through the 1-second fade the cover is at alpha 0.5 and the scene has not loaded
		// yet.
		Assert.StartsWith("DrawTexture (0,0,2160,1080) color (1.00, 0.00, 0.00, 0.5", Engine.GuiLog[0]);
		Assert.False(Printed("[scene] GameOver"));
		Do("wait 0.6");
		Assert.InRange(Alpha(), 0.95f, 1f);
		Do("wait 3");
		Assert.True(Printed("[scene] GameOver"));
		Do("wait 1");
		// Once the fade-in is over, nothing is drawn.
		Assert.Empty(Engine.GuiLog);
	}

	[Fact]
	public void FadeInStartsFromTheCurrentCover()
	{
		// The fade-out stops at alpha 0.5, and the fade-in then starts from there: halfway through
		// its 1 second it is near 0.25, not 0.5.
		FadeManager.Instance.Fade(FadeManager.FadeType.Out, 1f, 0.5f, "000000");
		Do("wait 1.1");
		FadeManager.Instance.Fade(FadeManager.FadeType.In, 1f, 0f, "000000");
		Do("wait 0.5");
		Assert.InRange(Alpha(), 0.23f, 0.27f);
		Do("wait 0.6");
		Assert.Empty(Engine.GuiLog);
	}

	[Fact]
	public void SoundPlaysFadesBgmSetsVolumeAndPlaysOnObjects()
	{
		SoundManager sound = SoundManager.Instance;
		// Fading in over 2 seconds, the music is about halfway up after 1 second.
		sound.Play("Immersed", true, true, 2f);
		Do("wait 1");
		Assert.True(Source("Immersed").isPlaying && Source("Immersed").loop);
		Assert.InRange(Source("Immersed").volume, 0.45f, 0.6f);
		Do("wait 1.1");
		// The volume set here is the level the source returns to after a fading stop; at 0.6 with
		// a 1-second fade-out it sits near 0.3 halfway through.
		sound.SetVolume("Immersed", 0.6f);
		sound.Stop("Immersed", true, 1f);
		Do("wait 0.5");
		Assert.InRange(Source("Immersed").volume, 0.25f, 0.33f);
		Do("wait 0.6");
		Assert.False(Source("Immersed").isPlaying);
		Assert.Equal(0.6f, Source("Immersed").volume);
		// Playing on a scene object gives that object's source full 3D blend, linear rolloff and a
		// 20-unit range.
		sound.SetPlay(Obj("LeftDoor"), "olddoor");
		AudioSource door = Get<AudioSource>("LeftDoor");
		Assert.True(Printed("[sound] olddoor (LeftDoor)"));
		Assert.Equal(1f, door.spatialBlend);
		Assert.Equal(AudioRolloffMode.Linear, door.rolloffMode);
		Assert.Equal(20f, door.maxDistance);
		sound.Play("ok");
		sound.Stop("ok");
		Assert.True(Printed("[sound stop] ok (ManagerContainer)"));
		// Immersed starts at once and then fades out over 2 seconds; goro05f starts fading in 1
		// second later.
		sound.Play("Immersed", true, false, 0f);
		sound.Stop("Immersed", true, 2f);
		Do("wait 1");
		sound.Play("goro05f", true, true, 2f);
		Do("wait 1.5");
		// By now Immersed has stopped with its volume back at 0.6, and 1 second later goro05f
		// plays at full volume.
		Assert.False(Source("Immersed").isPlaying);
		Assert.Equal(0.6f, Source("Immersed").volume);
		Do("wait 1");
		Assert.True(Source("goro05f").isPlaying);
		Assert.Equal(1f, Source("goro05f").volume);
	}
}
