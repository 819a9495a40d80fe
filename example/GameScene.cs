/*
 * Builds the game-scene layout that Exterior and Scene002 share, creating objects through the
 * Scenes helpers and then setting component fields the way a scene file holds inspector values.
 * The scenes differ only in the door's cut scene, in whether the opening cut scene starts, and in
 * whether saving is allowed. Local functions capture their parent objects and repeat setup for
 * cameras, targets, event objects, zombies and dial panels. Most components keep references to
 * objects created earlier in the method, such as the player, the CutScene object, the UI and the
 * camera manager. For that reason an object is always built before anything that points to it.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using static Scenes;

/// <summary>
/// Exterior and Scene002 share one layout; the player starts at the origin facing north (+z).
/// North: Note 2.5, Well 5, Signpost 7.5, Door 10, Statue 12.5. East: Candle 3, SecretBox 6,
/// PuzzleBoard 9, DialLock 12, CamSwitch 15, Fence 19. South: Crate -3 on its Platform. West: Trap -3, Barrel -7,
/// JumpSpot -11. Zombies and the mine stand well away from these lines.
/// </summary>
public static class GameScene
{
	public static void Build(string scene)
	{
		// Any scene name other than "Exterior" gets the Scene002 variant.
		bool exterior = scene == "Exterior";
		Obj("EventSystem").Add<EventSystem>().gameObject.Add<PhysicalDragThreshold>();

		GameObject cams = Obj("CameraManager");
		CameraManager cm = cams.Add<CameraManager>();
		// Every camera is created as a child of CameraManager at the given position.
		Camera Cam(string name, float x, float y, float z) { return Obj(name, cams, x, y, z).Add<Camera>(); }
		cm.mainCamera = Cam("MainCamera", 0, 6, -10);
		// A 25-degree pitch from height 6 meets the floor about 6 / tan 25° ≈ 12.9 m ahead, near z
		// = 2.9.
		cm.mainCamera.transform.eulerAngles = new Vector3(25, 0, 0);
		cm.mainCamera.gameObject.Add<AspectFixed>();
		Camera sub = Cam("SubCamera", 8, 3, 6);
		Cam("PuzzleCamera", 9, 1.5f, 0);
		Cam("DialCamera", 12, 1.5f, 0);
		cm.menuCamera = Cam("MenuCamera", 0, -50, 0);
		// The menu camera is saved inactive, far below the floor.
		cm.menuCamera.gameObject.SetActive(false);

		GameObject targets = Obj("Targets");
		// Each target is tagged "Target" and gets the default 1×2×1 trigger box; the Targets
		// parent is given to the player and to every zombie.
		GameObject Target(string name, float x, float z) { GameObject t = Obj(name, targets, x, 0, z, "Target"); t.Box(); return t; }
		// The two patrol points lie 8 m apart on z = -12, and the patrol zombie starts between
		// them at x = 16.
		GameObject patrolA = Target("PatrolA", 12, -12), patrolB = Target("PatrolB", 20, -12);
		Target("MinePoint", -10, -12);
		Target("WalkPoint", 4, 7.5f);
		Target("BackPoint", 4, 4);

		GameObject ui = Obj("UI");
		GameObject controls = Obj("Controls", ui);
		// Only the walk button starts active; the run and check buttons are saved inactive.
		GameObject walk = Obj("WalkButton", controls), run = Obj("RunButton", controls, active: false);
		GameObject check = Obj("CheckButton", controls, active: false);
		check.Add<Image>();
		check.Add<AndroidButton_UI>();
		Obj("MenuButton", controls).Add<Image>().gameObject.Add<AndroidButton_UI>();
		// UIController is added after the Controls children exist.
		ui.Add<UIController>();

		GameObject player = Obj("Player", tag: "Player");
		player.Body();
		player.Add<Animator>();
		player.Add<NavMeshAgent>();
		// One step entry for floors tagged "Ground", with two clips loaded from Resources.
		player.Add<FootStepSounds>(f => f.stepInfos = new List<FootStepSounds.StepInfo> {
			new FootStepSounds.StepInfo { groundTag = "Ground", clips = new List<AudioClip> { Clip("Sounds/step01"), Clip("Sounds/step02") } } });
		CharaController chara = player.Add<CharaController>();
		// EventTouch, ItemTouch and EventChecker all sit 0.8 m in front of the player at floor
		// level; the two touch boxes start inactive, and ItemTouch is narrower (0.6 m instead of
		// 0.8 m).
		GameObject touch = Obj("EventTouch", player, 0, 0, 0.8f, "EventTouch", false);
		touch.Box(0.8f, 1.8f, 0.8f);
		GameObject itemTouch = Obj("ItemTouch", player, 0, 0, 0.8f, "ItemTouch", false);
		itemTouch.Box(0.6f, 1.8f, 0.6f);
		GameObject checker = Obj("EventChecker", player, 0, 0, 0.8f, "EventChecker");
		checker.Box(0.8f, 1.8f, 0.8f);
		checker.Add<EventChecker>().ui_check = check;
		// The sub camera follows the player with its height held at 1.
		sub.gameObject.Add<LookAtCamera>(l => { l.player = player; l.isFixY = true; l.fixedY = 1; });

		GameObject cutScene = Obj("CutScene");
		CutScene cs = cutScene.Add<CutScene>();
		itemTouch.Add<ItemTouch>().cutScene = cutScene;
		GameObject text = Obj("EventText", active: false);
		text.Add<EventText>().uiText = text.Add<Text>();
		GameObject doc = Obj("EventDocument", active: false);
		GameObject paper = Obj("DocumentCanvas", doc, active: false);
		// DocumentCanvas starts inactive inside an EventDocument that is itself inactive, and the
		// document starts with no scenarios.
		doc.Add<EventDocument>(d => { d.scenarios = new string[0]; d.documentCanvas = paper; d.uiText = Label("DocumentText", paper, ""); });
		GameObject choose = Obj("Choose", active: false);
		GameObject chooseA = Label("ChooseA", choose, "").gameObject, chooseB = Label("ChooseB", choose, "").gameObject;
		// The choice buttons call the CutScene's SetStartA and SetStartB, so cs must already exist
		// at this point.
		chooseA.Add<Button>().onClick.AddListener(cs.SetStartA);
		chooseB.Add<Button>().onClick.AddListener(cs.SetStartB);

		GameObject events = Obj("EventObjects");
		// Ev puts a 1×2×1 trigger box on the floor and points OnEvent at the shared CutScene and
		// the named script; a null tag leaves the object untagged, because Obj skips it.
		OnEvent Ev(string name, float x, float z, string script, string tag = "EventObject")
		{
			GameObject go = Obj(name, events, x, 0, z, tag);
			go.Box();
			return go.Add<OnEvent>(e => { e.cutScene = cutScene; e.cutSceneName = script; });
		}
		Ev("Note", 0, 2.5f, "ReadNote").confirmFlag = "NoteFlag";
		Ev("Well", 0, 5, "Well");
		Ev("Signpost", 0, 7.5f, "Signpost");
		// Each scene's door runs the cut scene toward the other scene.
		Ev("Door", 0, 10, exterior ? "DoorToScene002" : "DoorToExterior");
		Ev("Statue", 0, 12.5f, "Statue");
		OnEvent candle = Ev("Candle", 3, 0, "LightCandle");
		// The candle reacts to the player's ItemTouch box rather than to the default, and needs
		// the Zippo item.
		candle.eventTag = "ItemTouch";
		candle.confirmItem = "Zippo";
		candle.confirmFlag = "CandleLit";
		OnEvent box = Ev("SecretBox", 6, 0, "SecretBox");
		box.confirmFlag = "SecretBoxFlag";
		box.confirmValue = -2;
		Ev("PuzzleBoard", 9, 0, "PuzzleView").confirmFlag = "PuzzleSolved";
		Ev("DialLock", 12, 0, "DialView").confirmFlag = "DialSolved";
		OnEvent crate = Ev("Crate", 0, -3, "CrateLook");
		// The crate is solid and kinematic, so it blocks the player and moves only when
		// PushableObject moves it.
		crate.GetComponent<BoxCollider>().isTrigger = false;
		crate.gameObject.Add<Rigidbody>().isKinematic = true;
		crate.gameObject.Add<PushableObject>(p => {
			p.player = player;
			// X and Y get empty range arrays; Z gets one top value and one bottom value.
			p.saveRangeXTop = p.saveRangeXBottom = p.saveRangeYTop = p.saveRangeYBottom = new float[0];
			p.saveRangeZTop = new[] { -4f };
			p.saveRangeZBottom = new[] { -30f };
		});
		// The platform stands at the crate's own spot with a 1.2 m box, slightly larger than the
		// crate's 1 m box, so the crate starts inside it; it is set to fire when the object named
		// Crate leaves, not when it enters.
		OnEvent platform = Ev("Platform", 0, -3, "CrateMoved", null);
		platform.GetComponent<BoxCollider>().size = new Vector3(1.2f, 2, 1.2f);
		platform.eventTag = "EventObject";
		platform.objectName = "Crate";
		platform.confirmFlags = new[] { "CrateMoved" };
		platform.confirmValues = new[] { 0 };
		platform.isTriggerEnter = false;
		platform.isTriggerExit = true;
		// Walk places an untagged event on the x axis at z = 0 that reacts to the Player tag.
		OnEvent Walk(string name, float x, string script, string flag)
		{
			OnEvent e = Ev(name, x, 0, script, null);
			e.eventTag = "Player";
			e.confirmFlag = flag;
			return e;
		}
		Walk("Trap", -3, "Trap", "TrapDone");
		OnEvent barrel = Walk("Barrel", -7, "Barrel", "BarrelHit");
		// The barrel's box is solid, so it fires on collision instead of on trigger enter.
		barrel.GetComponent<BoxCollider>().isTrigger = barrel.isTriggerEnter = false;
		barrel.isCollisionEnter = true;
		OnEvent jump = Walk("JumpSpot", -11, "JumpFound", "JumpDone");
		// The jump spot fires while the player stays inside, not on entry, with isJump set.
		jump.isJump = jump.isTriggerStay = true;
		jump.isTriggerEnter = false;
		Obj("Gate", events, 0, 0, 15).Add<OnEvent>(e => { e.cutScene = cutScene; e.cutSceneName = ""; });
		Obj("Wheel", events, -3, 2, 15);
		GameObject puzzleCanvas = Obj("PuzzleCanvas", events, active: false);
		GameObject dialCanvas = Obj("DialCanvas", events, active: false);
		// EventObjects is added after all of its children exist.
		events.Add<EventObjects>();

		GameObject pausable = Obj("Pausable");
		pausable.Add<Pausable>().ignoreGameObjects = new GameObject[0];
		// Zombie makes an "Enemy" under Pausable with a body, an animator and an agent, plus an
		// inactive attack box 0.6 m ahead; all zombies share the player and the targets.
		ZombieController Zombie(string name, float x, float z)
		{
			GameObject go = Obj(name, pausable, x, 0, z, "Enemy");
			go.Body();
			go.Add<Animator>();
			go.Add<NavMeshAgent>();
			GameObject hit = Obj(name + "Hit", go, 0, 0, 0.6f, "EnemyAttack", false);
			hit.Box(0.8f, 1.8f, 0.8f);
			hit.Add<Attack>();
			return go.Add<ZombieController>(zc => {
				zc.player = player; zc.targets = targets; zc.attackArea = new[] { hit };
				zc.gravity = 20; zc.speedWalk = 1; zc.speedRun = 2; zc.speedCrawl = 0.5f;
			});
		}
		ZombieController patrol = Zombie("zombiePatrol", 16, -12);
		patrol.isPatrol = true;
		patrol.patrolRoot = new[] { patrolA, patrolB };
		ZombieController radar = Zombie("zombieRadar", -6, 12);
		radar.isRadarOn = true;
		radar.radarRange = 4;
		ZombieController crawl = Zombie("zombieCrawl", -10, -6);
		crawl.isRadarOn = true;
		// The crawler has half the radar range of the radar zombie (2 against 4) and half its walk
		// speed, and its animator starts in the "crawl" state.
		crawl.radarRange = 2;
		crawl.speedWalk = 0.5f;
		crawl.GetComponent<Animator>().SetBool("crawl", true);
		GameObject mine = Obj("LandMine", pausable, -10, 0, -9);
		mine.Box();
		// The mine's 3×2×3 blast box and its "Bom" child start inactive, while the "Mine" child is
		// active.
		GameObject blast = Obj("Attack", mine, tag: "Attack", active: false);
		blast.Box(3, 2, 3);
		blast.Add<Attack>();
		Obj("Bom", mine, active: false);
		Obj("Mine", mine);
		mine.Add<Mine>();
		GameObject cart = Obj("Cart", pausable, -20, 0, -20);
		// The cart drifts 0.1 m/s toward -x with a looping rattle; being under Pausable, it is
		// part of that group.
		cart.Add<Rigidbody>().velocity = new Vector3(-0.1f, 0, 0);
		cart.Add<AudioSource>(a => { a.clip = Clip("Sounds/rattle"); a.loop = true; });

		Puzzle puzzle = Obj("Puzzle", null, 9, 1.5f, 2).Add<Puzzle>();
		puzzle.transform.eulerAngles = new Vector3(0, 180, 0);
		// The nine slots are laid out row by row in a 3×3 grid, and the null slot leaves pieces[8]
		// empty.
		string[] tiles = { "0", "1", "2", "3", "7", "4", "6", "5", null };
		puzzle.pieces = new GameObject[9];
		for (int i = 0; i < 9; i++) {
			// Slot i goes to column i % 3 and row i / 3, so i = 5 gives local (-1.58, -0.478, 0)
			// and the piece named "4".
			if (tiles[i] != null) puzzle.pieces[i] = Obj(tiles[i], puzzle.gameObject, -(i % 3) * 0.79f, -(i / 3) * 0.478f, 0);
		}
		puzzle.cutScene = cutScene;
		puzzle.panelCanvas = puzzleCanvas;
		puzzle.cameraManager = cams;
		puzzle.cameraName = "MainCamera";
		puzzle.uiController = ui;

		GameObject dial = Obj("Dial", null, 12, 1.5f, 2);
		// Each dial panel holds ten digit children, Num0 to Num9.
		GameObject Panel(string name, float x)
		{
			GameObject p = Obj(name, dial, x, 0, 0);
			for (int i = 0; i < 10; i++) Obj("Num" + i, p);
			return p;
		}
		dial.Add<TrianglePanel>(t => {
			t.trianglePanelCanvas = dialCanvas; t.cameraManager = cams; t.cameraName = "MainCamera";
			t.leftPanel = Panel("LeftPanel", -0.3f); t.centerPanel = Panel("CenterPanel", 0); t.rightPanel = Panel("RightPanel", 0.3f);
			// The panels are 0.3 m apart, each with its button 0.4 m below it.
			t.leftButton = Obj("LeftButton", dial, -0.3f, -0.4f, 0); t.centerButton = Obj("CenterButton", dial, 0, -0.4f, 0);
			t.rightButton = Obj("RightButton", dial, 0.3f, -0.4f, 0);
			// The dial writes the same "DialSolved" flag that the DialLock event checks.
			t.cutScene = cutScene; t.confirmFlag = "DialSolved"; t.cutSceneName = "DialOpen"; t.uiController = ui;
		});

		GameObject fence = Obj("Fence", null, 19, 0, 0);
		fence.Box(2, 2, 2);
		fence.Add<FenceEvent>(f => { f.player = player; f.blueLight = Obj("BlueLight", fence, active: false); f.redLight = Obj("RedLight", fence, active: false); });
		GameObject camSwitch = Obj("CamSwitch", null, 15, 0, 0);
		camSwitch.Box(2, 2, 2);
		// The switch's enter camera is the sub camera, and its exit camera is the main one.
		camSwitch.Add<CamSwitch>(s => { s.cameraManager = cams; s.isEnter = true; s.enterCamera = sub; s.exitCamera = cm.mainCamera; });
		// Elevator gets a target 3 m above its start and time 2; Curtain gets a target 2 m up and
		// time 3 and plays on awake; Windmill gets 90 degrees about z and time 2.
		Obj("Elevator", null, 6, 0, -6).Add<MoveExtendsTest>(m => { m.position = new Vector3(6, 3, -6); m.time = 2; });
		Obj("Curtain", null, -6, 2, -6).Add<Move>(m => { m.position = new Vector3(-6, 4, -6); m.time = 3; m.playOnAwake = true; });
		Obj("Windmill", null, 0, 5, 20).Add<Rotate>(r => { r.angles = new Vector3(0, 0, 90); r.time = 2; });
		GameObject timer = Obj("TimerText");
		timer.Add<Text>();
		timer.Add<Timer>();
		GameObject saveManager = Obj("SaveManager");
		saveManager.Add<SaveManager>(s => { s.player = player; s.eventObjects = events; s.pausableObjects = pausable; s.cameraManager = cams; });

		// The whole menu lives under MenuGroup, which is saved inactive.
		GameObject group = Obj("MenuGroup", active: false);
		GameObject m = Obj("Menu", group);
		Menu menu = m.Add<Menu>();
		menu.cameraManager = cams; menu.pausable = pausable; menu.player = player; menu.uiController = ui; menu.menuGroup = group;
		menu.buttons = Obj("MenuButtons", m);
		GameObject back = Obj("BackButton", menu.buttons);
		Label("BackLabel", back, "Back");
		back.Add<AndroidButton_Text>(b => { b.hexNormalColor = "ffffff"; b.hexHighlightedColor = "ffff80"; b.hexPressedColor = "ff8000"; });
		menu.shadow1 = Obj("Shadow1", m, active: false);
		menu.shadow2 = Obj("Shadow2", m, active: false);
		menu.shadow3 = Obj("Shadow3", m, active: false);
		menu.item = Obj("ItemPanel", m, active: false);
		menu.scrollView1Content = Obj("ItemList", menu.item);
		GameObject scroll = Obj("ItemScroll", menu.item);
		menu.scrollView2 = scroll.Add<ScrollRect>();
		menu.itemText = Label("ItemText", scroll, "");
		menu.itemView = Obj("ItemView", menu.item, 0, 0, 2);
		menu.itemView.Add<ItemView>();
		menu.eventObjects = events; menu.pausableObjects = pausable; menu.saveManager = saveManager;
		// Saving is allowed only in the Exterior scene.
		menu.cantSave = !exterior;
		menu.cantSaveConfirm = Obj("CantSave", m, active: false);
		menu.saveGroup = Obj("SaveGroup", m, active: false);
		// Five slots, Save1 to Save5, each with Date, No and Time labels.
		for (int i = 1; i <= 5; i++) Slot("Save", menu.saveGroup, i);
		menu.saveConfirmGroup = Obj("SaveConfirm", m, active: false);
		menu.saveConfirmText = Label("SaveConfirmText", menu.saveConfirmGroup, "番にセーブしますか？");
		menu.saveSuccess = Obj("SaveSuccess", m, active: false);
		menu.titleConfirmGroup = Obj("TitleConfirm", m, active: false);
		Obj("Arrow", Obj("Map", m)).Add<Arrow>().player = player;

		// The player controller is wired last, because it references the buttons, the menu and the
		// cut scene built above.
		chara.isControllable = true;
		chara.cutScene = cutScene; chara.eventTouch = touch; chara.itemTouch = itemTouch; chara.checkButton = check;
		chara.walkButton = walk; chara.runButton = run;
		// The button sprites exist only as names.
		chara.walkWhite = new Sprite { name = "walkWhite" }; chara.runWhite = new Sprite { name = "runWhite" };
		chara.walkYellow = new Sprite { name = "walkYellow" }; chara.runYellow = new Sprite { name = "runYellow" };
		chara.walkRed = new Sprite { name = "walkRed" }; chara.runRed = new Sprite { name = "runRed" };
		walk.Add<Image>().sprite = chara.walkWhite;
		run.Add<Image>().sprite = chara.runWhite;
		chara.pausable = pausable; chara.uiController = ui; chara.menuGroup = group; chara.menu = m;
		chara.cameraManager = cams; chara.targets = targets;

		// The opening cut scene runs only in Exterior, under the flag ExteriorOpening.
		cs.cutSceneName = exterior ? "Opening" : "";
		cs.isStart = exterior;
		cs.confirmFlag = "ExteriorOpening";
		cs.camManager = cm; cs.uiController = ui; cs.ui_Check = check; cs.player = player;
		cs.pausableObjects = pausable; cs.eventObjects = events; cs.eventText = text; cs.eventDocument = doc;
		cs.choose = choose; cs.chooseA = chooseA; cs.chooseB = chooseB;
	}
}
