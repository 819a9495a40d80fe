using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class PlayerTests : GameTest
{
	CharaController Chara { get { return Get<CharaController>("Player"); } }

	Vector3 Pos { get { return Obj("Player").transform.position; } }

	string Sprite(string button) { return Get<Image>(button).sprite.name; }

	void Start() { NewGame(); Do("wait 3.5"); }

	/// <summary>One hit from zombieRadar's attack area, put on the player for two frames.</summary>
	void Hit()
	{
		GameObject hit = Obj("zombieRadarHit");
		hit.transform.position = Pos;
		hit.SetActive(true);
		Do("wait 0.05");
		hit.SetActive(false);
		Do("wait 0.05");
	}

	/// <summary>G1: walk, run switch, turn, back and a jump that gravity brings down; no steering in the air.</summary>
	[Fact]
	public void ControlsWalkRunTurnBackAndJump()
	{
		Start();
		Do("tap Player MoveToForward", "wait 1", "tap Player Stop");
		Assert.InRange(Pos.z, 0.9f, 1.1f);
		Do("tap Player SwitchRun");
		Assert.True(Obj("RunButton").activeSelf);
		Assert.False(Obj("WalkButton").activeSelf);
		Do("tap Player MoveToForward", "wait 1", "tap Player Stop");
		Assert.InRange(Pos.z, 4.3f, 4.7f);
		Do("tap Player TurnToRight", "wait 0.6", "tap Player StopRotate", "wait 0.5");
		Assert.InRange(Obj("Player").transform.eulerAngles.y, 85f, 92f);
		Do("tap Player MoveToBack", "wait 1", "tap Player Stop");
		Assert.InRange(Pos.x, -1.1f, -0.9f);
		Do("tap Player Jump", "wait 0.1");
		Assert.True(Pos.y > 0.3f);
		Do("tap Player MoveToForward", "tap Player SwitchRun", "wait 0.6");
		Assert.Equal(0f, Pos.y);
		Assert.Equal(0f, Chara.moveDirection.z);
		Assert.True(Chara.isRun);
	}

	/// <summary>G1: forward, turn, jump and run switch are ignored while not controllable, in the air, pushing or hurt.</summary>
	[Theory]
	[InlineData("tap Player ControllerDisable")]
	[InlineData("tap Player Jump")]
	[InlineData("tap Player Push")]
	[InlineData("hit")]
	public void ControlsIgnored(string state)
	{
		Start();
		if (state == "hit") Hit(); else Do(state);
		float z = Chara.moveDirection.z;
		Do("tap Player MoveToForward", "tap Player TurnToLeft", "tap Player SwitchRun", "tap Player Jump");
		Assert.Equal(z, Chara.moveDirection.z);
		Assert.False(Chara.isRotate);
		Assert.False(Chara.isRun);
		Do("wait 0.6");
		Assert.Equal(0f, Pos.y);
	}

	/// <summary>G3: zombieRadar's hits turn the buttons yellow, then red at death; GameOver opens and goes back to Title.</summary>
	[Fact]
	public void ZombieHitsKillThePlayerIntoGameOver()
	{
		Start();
		Do("tap Player MoveToForward", "wait 9", "tap Player Stop", "tap Player TurnToLeft", "wait 0.6", "tap Player StopRotate",
			"tap Player MoveToForward", "wait 3.5", "tap Player Stop");
		var seen = new System.Collections.Generic.List<string>();
		for (int i = 0; i < 40 && !Printed("agofu (Player)"); i++) {
			Do("wait 0.5");
			if (seen.LastOrDefault() != Sprite("WalkButton")) seen.Add(Sprite("WalkButton"));
		}
		Assert.Equal(new[] { "walkWhite", "walkYellow", "walkRed" }, seen);
		Assert.Equal("runRed", Sprite("RunButton"));
		Assert.Equal(2, Lines.Count(l => l == "[sound] aa (Player)"));
		Assert.Equal(3, Lines.Count(l => l == "[sound] bosu26a (zombieRadarHit)"));
		Do("tap Player MoveToForward");
		Assert.Equal(0f, Chara.moveDirection.z);
		Do("wait 8");
		Assert.True(Printed("[scene] GameOver"));
		int mark = Mark();
		Do("tap GameOver GotoTitle", "wait 5");
		Assert.True(Printed("[scene] Title", mark));
	}

	/// <summary>G3: a hit during the damage animation costs nothing, the next one does; Medicine's Recovery action sets the colours back.</summary>
	[Fact]
	public void NoHitUntilTheDamageAnimationEnds()
	{
		Start();
		Hit();
		Hit();
		Assert.Equal(2f, Chara.life);
		Do("wait 1");
		Hit();
		Assert.Equal(1f, Chara.life);
		Assert.Equal("walkYellow", Sprite("WalkButton"));
		Assert.Equal("runYellow", Sprite("RunButton"));
		Do("wait 1", "tap CutScene SetStart Medicine", "wait 2");
		Assert.Equal(2f, Chara.life);
		Assert.Equal("walkWhite", Sprite("WalkButton"));
	}

	/// <summary>G3: Recovery heals up to 3 and sets the colours for the new life.</summary>
	[Theory]
	[InlineData(0.5f, 1.5f, "walkYellow")]
	[InlineData(5f, 3f, "walkWhite")]
	public void RecoveryHealsUpToThree(float points, float life, string sprite)
	{
		Start();
		Hit();
		Do("wait 1");
		Hit();
		Do("tap Player Recovery " + points.ToString(System.Globalization.CultureInfo.InvariantCulture));
		Assert.Equal(life, Chara.life);
		Assert.Equal(sprite, Sprite("WalkButton"));
		Assert.Equal(sprite.Replace("walk", "run"), Sprite("RunButton"));
	}

	/// <summary>G5: the menu stops the pausable objects' behaviours, animators, agents, rigidbodies and looping sounds; Back resumes them.</summary>
	[Fact]
	public void MenuPausesAndResumes()
	{
		Start();
		Transform zombie = Obj("zombiePatrol").transform, cart = Obj("Cart").transform;
		Do("tap Player Menu", "wait 0.5");
		Vector3 z = zombie.position, c = cart.position;
		Do("wait 2");
		Assert.Equal(z, zombie.position);
		Assert.Equal(c, cart.position);
		Assert.False(Get<ZombieController>("zombiePatrol").enabled);
		Assert.Equal(0f, Get<Animator>("zombiePatrol").speed);
		Assert.True(Get<NavMeshAgent>("zombiePatrol").isStopped);
		Assert.False(Get<AudioSource>("Cart").isPlaying);
		Do("tap Menu Back", "wait 1");
		Assert.True(Get<ZombieController>("zombiePatrol").enabled);
		Assert.Equal(1f, Get<Animator>("zombiePatrol").speed);
		Assert.NotEqual(z, zombie.position);
		Assert.Equal(-0.1f, Get<Rigidbody>("Cart").velocity.x, 3);
		Assert.True(cart.position.x < c.x);
		Assert.True(Get<AudioSource>("Cart").isPlaying);
		Assert.True(Printed("[sound pause] rattle (Cart)") && Printed("[sound unpause] rattle (Cart)"));
	}

	/// <summary>G5: an ignored object keeps going and a behaviour disabled before the pause stays disabled after it.</summary>
	[Fact]
	public void PauseSkipsIgnoredAndDisabled()
	{
		Start();
		Get<Pausable>("Pausable").ignoreGameObjects = new[] { Obj("Cart") };
		Get<ZombieController>("zombieRadar").enabled = false;
		Do("tap Player Menu", "wait 0.5");
		float x = Obj("Cart").transform.position.x;
		Do("wait 1");
		Assert.True(Obj("Cart").transform.position.x < x);
		Do("tap Menu Back", "wait 0.5");
		Assert.False(Get<ZombieController>("zombieRadar").enabled);
		Assert.True(Get<ZombieController>("zombiePatrol").enabled);
	}
}
