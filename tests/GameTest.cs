using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Starts the game as the example does (its own builders, Title first) with save data in a fresh
/// folder, and drives it with the example's typed commands. What the stand-in prints is kept in Lines.
/// </summary>
public abstract class GameTest : IDisposable
{
	protected readonly List<string> Lines = new List<string>();
	readonly string prefs = Path.Combine(Path.GetTempPath(), "escape-test-" + Guid.NewGuid().ToString("N"));

	protected GameTest()
	{
		Environment.SetEnvironmentVariable("UNITY_PLAYERPREFS_DIR", prefs);
		Engine.Reset();
		Engine.Output = Lines.Add;
		Host.Start();
	}

	/// <summary>Runs typed commands, one a line.</summary>
	protected void Do(params string[] commands)
	{
		foreach (string command in commands) Commands.Execute(command);
	}

	/// <summary>Lines printed from now on.</summary>
	protected int Mark() { return Lines.Count; }

	protected bool Printed(string text, int from = 0) { return Lines.Skip(from).Any(l => l.Contains(text)); }

	protected static GameObject Obj(string name) { return Engine.AllObjects.First(o => o.name == name); }

	protected static T Get<T>(string name) { return Obj(name).GetComponent<T>(); }

	protected static int Flag(string key) { return FlagManager.Instance.flags[key]; }

	protected static CutScene Scene() { return Get<CutScene>("CutScene"); }

	protected void NewGame()
	{
		Do("tap TitleMenu NewGame", "wait 9");
	}

	/// <summary>A new game, up to the frame Exterior has loaded.</summary>
	protected void Enter()
	{
		Do("tap TitleMenu NewGame");
		while (!Printed("[scene] Exterior")) Do("wait 0.1");
	}

	/// <summary>A new game in Exterior, with its opening script over.</summary>
	protected void Ready()
	{
		Enter();
		Do("wait 6");
	}

	public void Dispose()
	{
		Engine.Reset();
		Engine.Output = Console.WriteLine;
		if (Directory.Exists(prefs)) Directory.Delete(prefs, true);
	}
}
