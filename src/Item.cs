/*
 * Holds one item's flag value, texts, menu size and isSelf setting, filled from CSV.
 */
using System;

[Serializable]
public class Item {
	public int flagValue;
	public string name, description;
	public int menuSize;
	public bool isSelf;
}
