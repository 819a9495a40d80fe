/*
 * Registers every scene builder and prefab with Engine, marks the platform as Android, then loads
 * Title and runs one frame. After that, Main hands each console line to Commands.Execute until
 * input ends or Engine asks to quit.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

/// <summary>Does the engine's part at launch: scenes and prefabs registered, Title loaded.</summary>
public static class Host
{
	public static void Start()
	{
		Engine.RegisterScene("Title", Scenes.Title);
		Engine.RegisterScene("Exterior", () => GameScene.Build("Exterior"));
		Engine.RegisterScene("Scene002", () => GameScene.Build("Scene002"));
		Engine.RegisterScene("GameOver", Scenes.GameOver);
		Engine.RegisterScene("Ending", Scenes.Ending);
		Engine.RegisterPrefab("Prefabs/Items/Button", () => {
			GameObject button = new GameObject("Button");
			button.AddComponent<Button>();
			Scenes.Label("Text", button, "");
			return button;
		});
		// Every non-blank line of CSV/items adds a prefab keyed by its first comma field, which
		// makes an empty object of that name; each loop iteration captures its own key.
		string items = ((TextAsset)Resources.Load("CSV/items")).text;
		foreach (string key in items.Split('\n').Where(l => l.Trim() != "").Select(l => l.Split(',')[0]))
			Engine.RegisterPrefab("Prefabs/Items/" + key, () => new GameObject(key));
		Engine.RegisterPrefab("Prefabs/Object/Gascan", () => new GameObject("Gascan"));
		Application.platform = RuntimePlatform.Android;
		Engine.LoadScene("Title");
		Engine.Frame();
	}
}

public static class Program
{
	public static void Main()
	{
		Host.Start();
		for (string line; !Engine.QuitRequested && (line = Console.ReadLine()) != null;) {
			// Redirected input is echoed, so a script's output shows each command.
			if (Console.IsInputRedirected) Engine.Print("> " + line);
			Commands.Execute(line);
		}
	}
}
