/*
 * Acts as a trigger volume: when the Player-tagged object enters or leaves, it turns off every
 * camera CameraManager collected, turns on the enter or exit camera, and records that camera's
 * name as current. Each direction acts only when its flag is set and its camera is assigned.
 */
using UnityEngine;

public class CamSwitch : MonoBehaviour {
	public GameObject cameraManager;
	public bool isEnter;
	public Camera enterCamera;
	public bool isExit = true;
	public Camera exitCamera;

	private const string Player = "Player";
	private Camera[] cams;

	void Start () {
		// The list is read in Start, so CameraManager's Awake has already filled it.
		cams = cameraManager.GetComponent <CameraManager> ().cams;
	}

	void OnTriggerEnter (Collider collider) {
		if (!isEnter) {
			return;
		}

		if (collider.gameObject.tag == Player && enterCamera != null) {
			for (int i = 0; i < cams.Length; i++) {
				cams [i].gameObject.SetActive (false);
			}
			enterCamera.gameObject.SetActive (true);
			cameraManager.GetComponent <CameraManager> ().currentCameraName = enterCamera.name;
		}
	}

	void OnTriggerExit (Collider collider) {
		if (!isExit) {
			return;
		}

		if (collider.gameObject.tag == Player && exitCamera != null) {
			for (int i = 0; i < cams.Length; i++) {
				cams [i].gameObject.SetActive (false);
			}
			exitCamera.gameObject.SetActive (true);
			cameraManager.GetComponent <CameraManager> ().currentCameraName = exitCamera.name;
		}
	}
}
