/*
 * Persistent store of Position_Angle values keyed by object name, with one dictionary for event
 * objects and one for pausable objects. Each setter overwrites any earlier entry for that name.
 */
using UnityEngine;
using System.Collections.Generic;

public class ObjectPositionManager : SingletonMonoBehaviour<ObjectPositionManager> {

	private static ObjectPositionManager instance = null;

	/// <summary>
	/// Finds an existing instance or, on first access, creates a GameObject with one, so the getter
	/// never returns null.
	/// </summary>
	public static ObjectPositionManager Instance {
		get {
			if (instance == null) {
				instance = FindObjectOfType<ObjectPositionManager>();
				if (instance == null) {
					instance = new GameObject("ObjectPositionManager").AddComponent<ObjectPositionManager>();
				}
			}
			return instance;
		}
	}

	public Dictionary<string, Position_Angle> eventObjects;
	public Dictionary<string, Position_Angle> pausableObjects;

	void Awake() {

		if (Instance == this) {

			Initialize();
			DontDestroyOnLoad(gameObject);

		} else {
			Destroy(gameObject);
		}
	}

	/// <summary>
	/// Replaces both dictionaries, discarding every stored entry.
	/// </summary>
	public void Initialize() {
		eventObjects = new Dictionary<string, Position_Angle>();
		pausableObjects = new Dictionary<string, Position_Angle>();
	}

	public void SetEventObject(string eventObjectName, Position_Angle eventObject) {

		eventObjects[eventObjectName] = eventObject;
	}

	public void SetPausableObject(string pausableObjectName, Position_Angle pausableObject) {
		pausableObjects[pausableObjectName] = pausableObject;
	}
}
