/*
 * Keeps one chosen camera active by deactivating the rest and tracks its name in
 * currentCameraName. A saved camera name can override the starting camera once, and the menu
 * camera temporarily replaces whichever camera was active.
 */
using UnityEngine;

public class CameraManager : MonoBehaviour {
	public Camera[] cams;
	public Camera mainCamera;
	private Camera tempCamera;
	public Camera menuCamera;

	public string currentCameraName;

	void Awake () {
		// The cameras are collected in Awake, before Start deactivates them, because
		// FindObjectsOfType skips inactive objects.
		cams = FindObjectsOfType <Camera> ();
	}

	void Start () {
		SaveData saveData = FlagManager.Instance.saveData;
		if (saveData != null && saveData.camera != string.Empty) {
			mainCamera = GameObject.Find (FlagManager.Instance.saveData.camera).GetComponent <Camera> ();
			// Clearing the name means the saved camera is applied only once.
			saveData.camera = string.Empty;
		}

		// 保存データがヌルの場合は通常通り起動
		foreach (Camera c in cams) {
			c.gameObject.SetActive (false);
		}
		mainCamera.gameObject.SetActive (true);

		currentCameraName = mainCamera.name;
	}

	public void ChangeCamera (string cameraName) {
		foreach (Camera c in cams) {
			if (c.name == cameraName) {
				c.gameObject.SetActive (true);
				mainCamera = c;
				currentCameraName = mainCamera.name;
			} else {
				c.gameObject.SetActive (false);
			}
		}
	}

	/// <summary>
	/// Remembers the last active camera so BackMenuCamera can restore it.
	/// </summary>
	public void MenuCamera () {
		foreach (Camera c in cams) {
			if (c.isActiveAndEnabled) {
				tempCamera = c;
			}
			c.gameObject.SetActive (false);
		}
		menuCamera.gameObject.SetActive (true);
	}

	public void BackMenuCamera () {
		menuCamera.gameObject.SetActive (false);
		tempCamera.gameObject.SetActive (true);
		mainCamera = tempCamera;
		currentCameraName = mainCamera.name;
	}
}
