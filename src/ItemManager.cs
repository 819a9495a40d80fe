/*
 * Loads every item from the CSV/items resource into a name-keyed dictionary once, in the
 * persistent instance's Awake, and lets other code change each item's flag value.
 */
using UnityEngine;
using System.Collections.Generic;

public class ItemManager : SingletonMonoBehaviour<ItemManager>{
  public Dictionary<string, Item> items;

  private static ItemManager instance = null;

  public static ItemManager Instance {
    get {
      if (instance == null) {
        instance = FindObjectOfType<ItemManager>();
        if (instance == null) {
          instance = new GameObject("ItemManager").AddComponent<ItemManager>();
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
    items = new Dictionary<string, Item>();
    TextAsset csv = Resources.Load("CSV/items") as TextAsset;
    System.IO.StringReader reader = new System.IO.StringReader(csv.text);
    while(reader.Peek() > -1) {
      string line = reader.ReadLine();
      // The columns are key, flag value, isSelf, name, description and menu size, as in
      // "key,0,true,Name,Text,100", and a comma inside a field shifts every later column.
      string[] values = line.Split(',');
      Item item = new Item();
      item.flagValue = int.Parse(values[1]);
      item.isSelf = bool.Parse(values[2]);
      item.name = values[3];
      item.description = values[4];
      item.menuSize = int.Parse(values[5]);

      // A repeated key makes Add throw.
      items.Add(values[0], item);
    }
  }

  [ContextMenu("ResetFlags")]
  public void ResetFlags()
  {
    foreach (string key in items.Keys) {
      // Items are reference objects, so changing a field here leaves the key collection being
      // iterated unchanged.
      items[key].flagValue = 0;
    }
  }

  public void SetValue(string itemName, int itemValue)
  {
    items[itemName].flagValue = itemValue;
  }
}
