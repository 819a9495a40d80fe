using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

public class WorldTests : GameTest
{
	Vector3 Pos(string name) { return Obj(name).transform.position; }

	string State(string zombie) { return Get<Animator>(zombie).state; }

	int Count(string line) { return Lines.Count(l => l == line); }

	void Start() { NewGame(); Do("wait 3.5"); }

	/// <summary>
	/// G4: patrol turns at PatrolA; the radar spots the player, the zombie chases, attacks, waits out its interval and chases again;
	/// the patroller, once it has attacked, chases the player past PatrolA.
	/// </summary>
	[Fact]
	public void ZombiesPatrolSpotChaseAttackAndChaseAgain()
	{
		Start();
		Assert.Equal(Pos("PatrolB"), Get<NavMeshAgent>("zombiePatrol").destination);
		Do("tap Player MoveToForward", "wait 9", "tap Player Stop", "tap Player TurnToLeft", "wait 0.6", "tap Player StopRotate",
			"tap Player MoveToForward", "wait 3.5", "tap Player Stop");
		Assert.True(Printed("[sound] Zombie05 (zombieRadar)"));
		Assert.False(Get<ZombieController>("zombieRadar").isRadarOn);
		for (int i = 0; i < 300 && !Printed("Zombie19 (zombieRadar)"); i++) Do("wait 0.1");
		Assert.True(Obj("zombieRadarHit").activeSelf);
		Assert.True(Printed("[sound] aa (Player)"));
		Do("wait 1.1");
		Assert.False(Obj("zombieRadarHit").activeSelf);
		Assert.False(Get<NavMeshAgent>("zombieRadar").enabled);
		Do("wait 2.5");
		Assert.Equal(1, Count("[sound] Zombie19 (zombieRadar)"));
		Do("wait 1");
		Assert.True(Get<NavMeshAgent>("zombieRadar").enabled);
		Assert.Equal(2, Count("[sound] Zombie19 (zombieRadar)"));
		Obj("Player").transform.position = new Vector3(14, 0, -12);
		for (int i = 0; i < 300 && !Printed("Zombie19 (zombiePatrol)"); i++) Do("wait 0.1");
		Obj("Player").transform.position = new Vector3(9, 0, -12);
		Do("wait 9");
		Assert.Equal(2, Count("[sound] Zombie19 (zombiePatrol)"));
	}

	/// <summary>G4: a crawling zombie attacks once and its attack ends on the 1.5 s timer while the player stays in reach.</summary>
	[Fact]
	public void CrawlerAttackEndsOnItsTimer()
	{
		Start();
		Do("tap Player TurnToLeft", "wait 0.86", "tap Player StopRotate", "tap Player SwitchRun", "tap Player MoveToForward", "wait 2.9",
			"tap Player Stop");
		for (int i = 0; i < 60 && !Printed("Zombie19 (zombieCrawl)"); i++) Do("wait 0.1");
		Assert.True(Obj("zombieCrawlHit").activeSelf);
		Do("wait 1.6");
		Assert.Equal(1, Count("[sound] Zombie19 (zombieCrawl)"));
		Assert.False(Obj("zombieCrawlHit").activeSelf);
	}

	/// <summary>G4, G8: the Barrel lures the crawler onto the LandMine, which kills it (crawldead) and goes; it is still dead in place after Scene002.</summary>
	[Fact]
	public void MineKillsCrawlerWhoStaysDeadOnReturn()
	{
		Start();
		Do("tap CutScene SetStart Barrel");
		for (int i = 0; i < 200 && !Printed("bom17c (LandMine)"); i++) Do("wait 0.1");
		Assert.True(Obj("Attack").activeSelf);
		Do("wait 0.3");
		Assert.False(Obj("Attack").activeSelf);
		Assert.Equal("crawldead", State("zombieCrawl"));
		Do("wait 1.3");
		Assert.False(Obj("LandMine").activeSelf);
		Vector3 at = Pos("zombieCrawl");
		Do("tap CutScene SetStart DoorToScene002", "wait 8", "tap CutScene SetStart DoorToExterior", "wait 8", "wait 3");
		Assert.True(Get<ZombieController>("zombieCrawl").isDead);
		Assert.Equal("dead", State("zombieCrawl"));
		Assert.Equal(at, Pos("zombieCrawl"));
	}

	/// <summary>G4: an Attack kills a standing zombie with backfall and a crawling one with crawldead, mid-attack, and its attack area goes off.</summary>
	[Theory]
	[InlineData("zombieRadar", "backfall")]
	[InlineData("zombieCrawl", "crawldead")]
	public void AttackKillsZombie(string zombie, string state)
	{
		Start();
		Obj("Player").transform.position = Pos(zombie) + new Vector3(1, 0, 0);
		for (int i = 0; i < 60 && !Printed("Zombie19 (" + zombie + ")"); i++) Do("wait 0.1");
		Assert.True(Obj(zombie + "Hit").activeSelf);
		GameObject blast = Obj("Attack");
		blast.transform.position = Pos(zombie);
		blast.SetActive(true);
		Do("wait 0.1");
		Assert.True(Get<ZombieController>(zombie).isDead);
		Assert.Equal(state, State(zombie));
		Assert.True(Printed("[sound] bosu26a (Attack)"));
		Do("wait 5");
		Assert.False(Obj(zombie + "Hit").activeSelf);
	}

	/// <summary>G4: a zombie with more life takes each hit that leaves it standing, and the next one kills it.</summary>
	[Fact]
	public void ZombieWithMoreLifeTakesEveryHit()
	{
		Start();
		ZombieController zombie = Get<ZombieController>("zombieRadar");
		zombie.life = 2;
		GameObject blast = Obj("Attack");
		blast.transform.position = Pos("zombieRadar");
		blast.SetActive(true);
		Do("wait 0.1");
		blast.SetActive(false);
		Do("wait 0.1");
		Assert.Equal(1f, zombie.life);
		blast.SetActive(true);
		Do("wait 0.1");
		Assert.True(zombie.isDead);
	}

	/// <summary>G4: the gascan draws every zombie, which do not attack there; DialOpen's ChangeState lays zombiePatrol down.</summary>
	[Fact]
	public void GascanDrawsZombiesAndChangeStateLaysOneDown()
	{
		Start();
		Do("tap CutScene SetStart Gascan", "wait 20");
		foreach (string z in new[] { "zombiePatrol", "zombieRadar", "zombieCrawl" }) {
			Assert.Equal(Pos("Gascan(Clone)"), Get<NavMeshAgent>(z).destination);
		}
		Assert.True(Vector3.Distance(Pos("zombieRadar"), Pos("Player")) < 0.5f);
		Assert.False(Printed("Zombie19"));
		Do("tap CutScene SetStart DialOpen", "wait 1");
		Assert.Equal("backfall", State("zombiePatrol"));
		Assert.False(Get<NavMeshAgent>("zombiePatrol").enabled);
		Do("wait 1.5");
		Assert.Equal("dead", State("zombiePatrol"));
	}

	/// <summary>G8: CamSwitch and LookAtCamera on the way east; the Fence sets the lights and its flag by facing, unless the flag is 2.</summary>
	[Theory]
	[InlineData(0, 0, 1)]
	[InlineData(2, 2, 2)]
	public void CamSwitchAndFence(int flag, int facingWest, int left)
	{
		Start();
		FlagManager.Instance.SetFlag("Scene004Fence", flag);
		Do("tap Player TurnToRight", "wait 0.6", "tap Player StopRotate", "tap Player SwitchRun", "tap Player MoveToForward", "wait 4",
			"tap Player Stop");
		Assert.Equal("SubCamera", Get<CameraManager>("CameraManager").currentCameraName);
		Assert.True(Obj("SubCamera").activeSelf);
		Vector3 look = Pos("Player") - Pos("SubCamera");
		Assert.Equal(Mathf.Atan2(look.x, look.z) * Mathf.Rad2Deg, Obj("SubCamera").transform.eulerAngles.y, 0);
		Do("tap Player MoveToForward", "wait 1.2", "tap Player Stop", "wait 0.1");
		Assert.True(Obj("BlueLight").activeSelf);
		Assert.Equal(flag == 2 ? 2 : 1, FlagManager.Instance.flags["Scene004Fence"]);
		Do("tap Player TurnToRight", "wait 1.3", "tap Player StopRotate", "wait 0.1");
		Assert.True(Obj("RedLight").activeSelf);
		Assert.False(Obj("BlueLight").activeSelf);
		Assert.Equal(facingWest, FlagManager.Instance.flags["Scene004Fence"]);
		Do("tap Player MoveToForward", "wait 2", "tap Player Stop");
		Assert.True(Obj("BlueLight").activeSelf);
		Assert.Equal(left, FlagManager.Instance.flags["Scene004Fence"]);
		Assert.Equal("MainCamera", Get<CameraManager>("CameraManager").currentCameraName);
		Assert.False(Obj("SubCamera").activeSelf);
	}

	/// <summary>G8: the player stops against the Crate, facing it 1 s pushes it and the player follows; past z -4 its position is saved; backing off stops the push.</summary>
	[Fact]
	public void CratePushAndSaveRange()
	{
		Start();
		Do("tap Player TurnToRight", "wait 1.2", "tap Player StopRotate", "tap Player MoveToForward", "wait 2");
		Assert.Equal(-3f, Pos("Crate").z);
		Do("wait 1");
		Assert.True(Get<Animator>("Player").GetBool("push"));
		Assert.True(Pos("Crate").z < -3f);
		Assert.False(Get<OnEvent>("Crate").isPositionSave);
		Do("wait 4");
		Assert.True(Pos("Crate").z < -4f);
		Assert.InRange(Pos("Player").z - Pos("Crate").z, 0.75f, 0.85f);
		Assert.True(Get<OnEvent>("Crate").isPositionSave);
		Do("tap Player MoveToBack", "wait 0.2");
		Assert.True(Get<Rigidbody>("Crate").isKinematic);
		float z = Pos("Crate").z;
		Do("wait 1");
		Assert.Equal(z, Pos("Crate").z);
		Do("tap Player MoveToForward");
		for (int i = 0; i < 60 && !Get<Animator>("Player").GetBool("push"); i++) Do("wait 0.1");
		Do("tap Player MoveToBack", "wait 2");
		Assert.True(Get<Rigidbody>("Crate").isKinematic);
		Assert.Equal(z, Pos("Crate").z);
	}

	/// <summary>G8: Move with MoveExtendsTest's oncomplete, Rotate, Timer and the map Arrow.</summary>
	[Fact]
	public void TweensTimerAndArrow()
	{
		Start();
		Assert.Equal(4f, Pos("Curtain").y);
		Do("tap Elevator Play", "wait 2.2");
		Assert.Equal(3f, Pos("Elevator").y);
		Assert.Equal(1, Count("[log] aaiu"));
		Do("tap Windmill RotateAdd", "wait 2.1", "tap Windmill RotateAdd", "wait 2.1");
		Assert.Equal(180f, Obj("Windmill").transform.eulerAngles.z, 1);
		Do("tap Windmill RotateTo", "wait 2.1");
		Assert.Equal(90f, Obj("Windmill").transform.eulerAngles.z, 1);
		float t = float.Parse(Get<Text>("TimerText").text, System.Globalization.CultureInfo.InvariantCulture);
		Do("wait 2");
		Assert.Equal(t + 2f, float.Parse(Get<Text>("TimerText").text, System.Globalization.CultureInfo.InvariantCulture), 1);
		Do("tap Player TurnToRight", "wait 0.6", "tap Player StopRotate", "tap Player MoveToForward", "wait 2", "tap Player Stop",
			"tap Player Menu", "wait 0.5", "tap Arrow SetArrow");
		Transform arrow = Obj("Arrow").transform, player = Obj("Player").transform;
		Assert.Equal(30f + player.position.x * 13.7f, arrow.localPosition.x, 2);
		Assert.Equal(-160f + player.position.z * 13.7f, arrow.localPosition.y, 2);
		Assert.Equal(360f - player.eulerAngles.y, arrow.eulerAngles.z, 1);
	}

	/// <summary>G8: a step list has a value only with a tag and clips, and every clip can come up.</summary>
	[Fact]
	public void FootStepClips()
	{
		Start();
		FootStepSounds.StepInfo step = Get<FootStepSounds>("Player").stepInfos[0];
		Assert.True(step.HasValue());
		Assert.Equal(new[] { "step01", "step02" }, Enumerable.Range(0, 60).Select(i => step.GetClipRandomely().name).Distinct().OrderBy(n => n));
		Assert.False(new FootStepSounds.StepInfo { groundTag = "Ground" }.HasValue());
		Assert.False(new FootStepSounds.StepInfo { clips = step.clips }.HasValue());
	}

	/// <summary>G9: button colours on press, release and exit, ResetButtons, the 16:9 camera, the drag threshold and ChangeCamera.</summary>
	[Fact]
	public void ButtonsAndScreen()
	{
		Start();
		Color normal = new Color32(255, 255, 255, 0x40), pressed = Color.white;
		Do("tap MenuButton OnPointerDown");
		Assert.Equal(pressed, Get<Image>("MenuButton").color);
		Do("tap MenuButton OnPointerUp");
		Assert.Equal(normal, Get<Image>("MenuButton").color);
		Do("tap MenuButton OnPointerDown", "tap MenuButton OnPointerExit");
		Assert.Equal(normal, Get<Image>("MenuButton").color);
		Do("tap MenuButton OnPointerDown", "tap UI ResetButtons");
		Assert.Equal(normal, Get<Image>("MenuButton").color);
		Assert.Equal(0.8889f, Get<Camera>("MainCamera").rect.width, 3);
		Assert.Equal(82, Get<EventSystem>("EventSystem").pixelDragThreshold);
		Do("tap CameraManager ChangeCamera DialCamera");
		Assert.Equal(new[] { "DialCamera" }, Get<CameraManager>("CameraManager").cams.Where(c => c.gameObject.activeSelf).Select(c => c.name));
		Do("tap CameraManager ChangeCamera MainCamera", "tap Player Menu", "wait 0.5", "tap BackButton OnPointerDown");
		Assert.Equal((Color)new Color32(255, 128, 0, 255), Get<Text>("BackLabel").color);
		Do("tap BackButton OnPointerExit");
		Assert.Equal(Color.white, Get<Text>("BackLabel").color);
		Do("tap BackButton OnPointerDown", "tap BackButton OnPointerUp");
		Assert.Equal(Color.white, Get<Text>("BackLabel").color);
	}

	/// <summary>G9: AspectFixed pillarboxes a narrower aspect and letterboxes a wider one on the 2:1 screen.</summary>
	[Theory]
	[InlineData(16, 9, 0.0556f, 0f, 0.8889f, 1f)]
	[InlineData(3, 1, 0f, 0.1667f, 1f, 0.6667f)]
	public void AspectBoxes(float w, float h, float x, float y, float width, float height)
	{
		Start();
		Rect r = Get<AspectFixed>("MainCamera").calcAspect(w, h);
		Assert.Equal(x, r.x, 3);
		Assert.Equal(y, r.y, 3);
		Assert.Equal(width, r.width, 3);
		Assert.Equal(height, r.height, 3);
	}
}
