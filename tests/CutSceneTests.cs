using System.IO;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class CutSceneTests : GameTest
{
	static string Line() { return Get<Text>("EventText").text; }

	/// Opening plays on its clock with the controls hidden, once: not again when its flag is set.
	[Fact]
	public void OpeningAutoStartsOnlyWhileItsFlagHolds()
	{
		Enter();
		Do("wait 0.1");
		Assert.True(Scene().isStart);
		Assert.False(Obj("UI").activeSelf);
		Assert.True(Printed("[sound] Immersed"));
		Do("wait 1");
		Assert.Equal("The car broke down in front of the old manor.", Line());
		Do("wait 1");
		Assert.Equal("Thick fog all around.", Line());
		Do("wait 1.5");
		Assert.False(Scene().isStart);
		Assert.True(Obj("UI").activeSelf && Obj("MainCamera").activeSelf);
		Assert.Equal(new Vector3(0, 4, -7), Obj("MainCamera").transform.position);
		Assert.Equal(1, Flag("ExteriorOpening"));
		Engine.LoadScene("Exterior");
		Do("wait 0.5");
		Assert.False(Scene().isStart);
		Assert.True(Obj("UI").activeSelf);
	}

	/// The script waits while the document and then the manual text are open; taps turn them.
	[Fact]
	public void DocumentPagesAndManualTextHoldTheScriptUntilTapped()
	{
		Ready();
		Do("tap CutScene SetStart ReadNote", "wait 0.5");
		Text page = Get<Text>("DocumentText");
		Assert.StartsWith("To whoever finds this:", page.text);
		Assert.Equal(0, ItemManager.Instance.items["Memo"].flagValue);
		Do("click");
		Assert.StartsWith("The statue wakes", page.text);
		Do("click", "wait 0.3");
		Assert.False(Obj("EventDocument").activeSelf);
		Assert.Equal(3, Lines.FindAll(l => l.StartsWith("[sound] paper01")).Count);
		Assert.Equal(1, ItemManager.Instance.items["Memo"].flagValue);
		Assert.Equal("A page was tucked inside the note.", Line());
		Do("wait 1", "click");
		Assert.Equal("You got a memo.", Line());
		Assert.True(Scene().isStart);
		Do("click", "wait 0.3");
		Assert.False(Scene().isStart || Obj("EventText").activeSelf || Obj("Note").activeSelf);
		Assert.Equal(-1, Flag("NoteFlag"));
	}

	[Theory]
	[InlineData("ChooseA", 1)]
	[InlineData("ChooseB", -1)]
	public void ChoiceShowsAnswersLateThenPlaysTheChosenScript(string answer, int looks)
	{
		Ready();
		Do("tap CutScene SetStart Well", "wait 1.2");
		Assert.Equal("An old well. Look inside?", Line());
		Assert.False(Obj("Choose").activeSelf);
		Do("wait 0.4");
		Assert.True(Obj("Choose").activeSelf);
		Assert.Equal("No", Get<Text>("ChooseB").text);
		Do("tap " + answer + " onClick", "wait 2.5");
		Assert.False(Obj("Choose").activeSelf || Scene().isStart);
		Assert.Equal(looks, Flag("WellLooks"));
	}

	/// Object verbs: the gate moves, turns and is marked for saving; the wheel's spin ends mid-window.
	[Fact]
	public void ObjectVerbsMoveTurnAndSpinTheirObjects()
	{
		Ready();
		Do("tap CutScene SetStart LightCandle", "wait 6.5");
		Transform gate = Obj("Gate").transform;
		Assert.Equal(new Vector3(3, 0, 15), gate.position);
		Assert.Equal(45, gate.eulerAngles.y, 2);
		Assert.True(Get<OnEvent>("Gate").isPositionSave);
		Assert.Equal(90, Obj("Wheel").transform.eulerAngles.z, 2);
		Assert.Equal(Vector3.zero, Obj("CutScene").transform.eulerAngles);
		Assert.True(Printed("[sound] olddoor (Gate)"));
		Assert.True(Obj("SecretBox").activeSelf);
		Assert.Equal(-2, Flag("SecretBoxFlag"));
	}

	/// IFEVENT branches on one flag, IFEVENT+3 on the sum of three.
	[Theory]
	[InlineData(0, 0, "A stone statue with empty eyes.")]
	[InlineData(1, 0, "The statue's eyes glow faintly.")]
	[InlineData(1, 1, "The statue slides aside.")]
	public void StatueBranchesOnItsFlags(int candle, int seals, string line)
	{
		Ready();
		FlagManager.Instance.SetFlag("CandleLit", candle);
		FlagManager.Instance.SetFlag("PuzzleSolved", seals);
		FlagManager.Instance.SetFlag("DialSolved", seals);
		Do("tap CutScene SetStart Statue", "wait 1");
		Assert.Equal(line, Line());
	}

	/// A branch leaves the rest of its row: the branched script plays once, from its first entry.
	[Fact]
	public void BranchLeavesTheRestOfItsRow()
	{
		Ready();
		string folder = Path.Combine(Engine.ResourcesPath, "CutScenes");
		File.WriteAllText(Path.Combine(folder, "TestBranch.txt"), "TIME:0,IFEVENT:CandleLit_0_TestBranched,SETFLAG:CandleLit_5\n");
		File.WriteAllText(Path.Combine(folder, "TestBranched.txt"), "TIME:0,SETFLAG:WellLooks_++,PLAYSOUND:ok,END:\n");
		Do("tap CutScene SetStart TestBranch", "wait 0.5");
		Assert.Equal(0, Flag("CandleLit"));
		Assert.Equal(1, Flag("WellLooks"));
		Assert.False(Scene().isStart);
	}

	/// Player verbs: run to a target, back up to another, turn to face north, controls back.
	[Fact]
	public void PlayerVerbsWalkToTargetsAndTurnBack()
	{
		Ready();
		Do("tap CutScene SetStart Signpost", "wait 3");
		CharaController chara = Get<CharaController>("Player");
		Transform player = Obj("Player").transform;
		Assert.True(chara.isRun);
		Assert.True(Vector3.Distance(player.position, Obj("WalkPoint").transform.position) < 1.2f);
		Do("wait 4.5");
		Assert.False(chara.isRun);
		Assert.True(Vector3.Distance(player.position, Obj("BackPoint").transform.position) < 1.2f);
		Assert.Equal(0, player.eulerAngles.y, 2);
		Assert.True(Obj("UI").activeSelf);
	}
}
