/*
 * Holds the game's integer flags by name, loaded from Resources/CSV/flags, together with the save
 * data passed to the next scene. The object lasts across scene loads, and any duplicate destroys
 * its GameObject.
 */
using UnityEngine;
using System.Collections.Generic;

public class FlagManager : SingletonMonoBehaviour<FlagManager>{
  public Dictionary<string, int> flags;

  // The save that SaveManager.MyLoad hands to the scene it opens. Null in a new game.
  public SaveData saveData;

  private static FlagManager instance = null;

  /// <summary>
  /// The instance is found on first use, or a new object is created to hold it.
  /// </summary>
  public static FlagManager Instance {
    get {
      if (instance == null) {
        instance = FindObjectOfType<FlagManager>();
        if (instance == null) {
          instance = new GameObject("FlagManager").AddComponent<FlagManager>();
        }
      }
      return instance;
    }
  }

  void Awake()
  {
    if (Instance == this) {
      Initialize ();
      DontDestroyOnLoad(gameObject);
    } else {
      Destroy(gameObject);
    }
  }

  public void Initialize()
  {
    flags = new Dictionary<string, int>();
    saveData = null;
    // Loads Resources/CSV/flags. Each line is key,value.
    TextAsset csv = Resources.Load("CSV/flags") as TextAsset;
    System.IO.StringReader reader = new System.IO.StringReader(csv.text);
    while(reader.Peek() > -1) {
      string[] values = reader.ReadLine().Split(',');
      // Each line needs a comma and an integer value; a repeated key makes Add throw.
      flags.Add(values[0], int.Parse(values[1]));
    }
  }

  public void SetFlag(string key, int value)
  {
    // The indexer adds a missing key or overwrites an existing one.
    flags[key] = value;
  }
}
