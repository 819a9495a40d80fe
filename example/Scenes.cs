/*
 * Helpers that build objects the way a saved Unity scene would hold them, plus the builders for
 * the Title, GameOver and Ending scenes. Obj creates, parents, places and tags an object and sets
 * its saved active state. Add attaches a component and runs an optional setup delegate that fills
 * in inspector values. Box, Body, Label and Slot are made from those two.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Builds scenes as Unity would load them: objects, components with their inspector values, and
/// the inactive state a scene is saved with. Distances are metres on a flat floor at y = 0.
/// </summary>
public static class Scenes
{
	public static GameObject Obj(string name, GameObject parent = null, float x = 0, float y = 0, float z = 0, string tag = null, bool active = true)
	{
		GameObject go = new GameObject(name);
		// Passing false keeps the local position, so the coordinates given are relative to the
		// parent.
		if (parent != null) go.transform.SetParent(parent.transform, false);
		go.transform.localPosition = new Vector3(x, y, z);
		if (tag != null) go.tag = tag;
		// An object made active still stays hidden when its parent is inactive.
		go.SetActive(active);
		return go;
	}

	public static T Add<T>(this GameObject go, Action<T> init = null) where T : Component
	{
		T c = go.AddComponent<T>();
		init?.Invoke(c);
		return c;
	}

	/// <summary>A box standing on the object's origin: w across, h high, d deep.</summary>
	public static BoxCollider Box(this GameObject go, float w = 1, float h = 2, float d = 1, bool trigger = true)
	{
		// The centre sits at half the height so the box rests on the origin; with the default h =
		// 2, the centre is at y = 1.
		return go.Add<BoxCollider>(b => { b.size = new Vector3(w, h, d); b.center = new Vector3(0, h / 2, 0); b.isTrigger = trigger; });
	}

	public static CharacterController Body(this GameObject go)
	{
		// A capsule 1.8 m tall, centred at 0.9, so its base rests on the origin.
		return go.Add<CharacterController>(c => { c.radius = 0.3f; c.height = 1.8f; c.center = new Vector3(0, 0.9f, 0); });
	}

	public static Text Label(string name, GameObject parent, string text)
	{
		return Obj(name, parent).Add<Text>(t => t.text = text);
	}

	/// <summary>A save or load slot: date, slot number and play time, in that order.</summary>
	public static void Slot(string prefix, GameObject parent, int n)
	{
		// With prefix "Save" and n = 3, this gives Save3 holding Save3Date, Save3No and Save3Time.
		GameObject slot = Obj(prefix + n, parent);
		Label(prefix + n + "Date", slot, "No Data");
		Label(prefix + n + "No", slot, n.ToString());
		Label(prefix + n + "Time", slot, "--:--:--");
	}

	/// <summary>
	/// Resources.Load returns null for a missing path, so the clip is then null.
	/// </summary>
	public static AudioClip Clip(string path) { return (AudioClip)Resources.Load(path); }

	public static void Title()
	{
		GameObject managers = Obj("ManagerContainer");
		managers.Add<ManagerContainer>();
		managers.Add<FadeManager>();
		managers.Add<SoundManager>();
		managers.Add<NowLoading>(n => n.font = new Font { name = "TitleFont" });
		managers.Add<MySceneManager>();
		managers.Add<AdMobManager>();
		Obj("TitleCamera", null, 0, 1.5f, -6).Add<Camera>();
		GameObject m = Obj("TitleMenu");
		m.Add<TitleMenu>(t => {
			t.buttonPanel = Obj("ButtonPanel", m);
			t.shadow1 = Obj("TitleShadow1", m, active: false);
			t.shadow2 = Obj("TitleShadow2", m, active: false);
			t.shadow3 = Obj("TitleShadow3", m, active: false);
			t.loadPanel = Obj("LoadPanel", m, active: false);
			for (int i = 1; i <= 5; i++) Slot("Load", t.loadPanel, i);
			t.loadConfirmPanel = Obj("LoadConfirmPanel", m, active: false);
			t.loadConfirmText = Label("LoadConfirmText", t.loadConfirmPanel, "番のデータをロードしますか？");
			t.exitConfirmPanel = Obj("ExitConfirmPanel", m, active: false);
			// TitleMenu's SaveManager is a separate top-level object with no fields set.
			t.saveManager = Obj("SaveManager");
			t.saveManager.Add<SaveManager>();
			// The doors turn 100 degrees about y in opposite directions over 3 units of time.
			t.leftDoor = Obj("LeftDoor", null, -1, 0, 0);
			t.leftDoor.Add<Rotate>(r => { r.angles = new Vector3(0, -100, 0); r.time = 3; });
			t.rightDoor = Obj("RightDoor", null, 1, 0, 0);
			t.rightDoor.Add<Rotate>(r => { r.angles = new Vector3(0, 100, 0); r.time = 3; });
		});
	}

	public static void GameOver()
	{
		Obj("GameOverCamera").Add<Camera>();
		Label("GameOverText", null, "GAME OVER");
		Obj("GameOver").Add<GameOver>();
	}

	public static void Ending()
	{
		Obj("EndingCamera").Add<Camera>();
		// Ending's time field receives the ClearTime label object.
		Obj("Ending").Add<Ending>().time = Label("ClearTime", null, "").gameObject;
	}
}
