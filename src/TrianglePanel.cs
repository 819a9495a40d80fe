/*
 * Runs a three-dial number puzzle whose digits 0 to 9 are stored in FlagManager under one flag per
 * dial, so values persist when the panel is left and reopened. Start restores the digits,
 * PressButton advances one dial and slides its button, and the ReboundButton coroutine slides it
 * back, refreshes the digit and checks the answer. isPress blocks further presses for the 0.5
 * seconds the coroutine takes.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class TrianglePanel : MonoBehaviour {

	public GameObject trianglePanelCanvas;
	public GameObject cameraManager;
	public string cameraName;
	public string leftPanelFlag = "Scene001LeftPanelFrag";
	public string centerPanelFlag = "Scene001CenterPanelFrag";
	public string rightPanelFlag = "Scene001RightPanelFrag";

	public GameObject leftPanel;
	public GameObject centerPanel;
	public GameObject rightPanel;

	public GameObject leftButton;
	public GameObject centerButton;
	public GameObject rightButton;

	public GameObject cutScene;

	public string confirmFlag;
	public int confirmValue;
	public string cutSceneName = string.Empty;
	public string rightAnswer = "125";

	int left = 0;
	int center = 0;
	int right = 0;

	public string soundName = "kachi00";

	bool isPress = false;

	public GameObject uiController;

	/// <summary>
	/// Closes the puzzle canvas and switches back to the named camera and the regular UI.
	/// </summary>
	public void Cancel()
	{

		trianglePanelCanvas.SetActive(false);
		cameraManager.GetComponent<CameraManager>().ChangeCamera(cameraName);
		uiController.SetActive(true);
	}

	void Start () {
		left = FlagManager.Instance.flags[leftPanelFlag];
		center = FlagManager.Instance.flags[centerPanelFlag];
		right = FlagManager.Instance.flags[rightPanelFlag];
		SetPanel(leftPanel, left);
		SetPanel(centerPanel, center);
		SetPanel(rightPanel, right);
	}
	
	/// <summary>
	/// Shows only the child named Num plus the digit, e.g. Num7 for 7, and hides every other child.
	/// </summary>
	void SetPanel(GameObject panel, int num){

		foreach (Transform item in panel.transform) {
			if (item.name == "Num" + num) {
				item.gameObject.SetActive(true);
			} else {
				item.gameObject.SetActive(false);
			}
		}
	}

	/// <summary>
	/// Starts the cut scene only when the gating flag equals confirmValue and the concatenated
	/// digits match rightAnswer, e.g. dials 1, 2, 5 give 125.
	/// </summary>
	void AnswerCheck()
	{
		if (FlagManager.Instance.flags[confirmFlag] == confirmValue) {
			string answer = left.ToString() + center.ToString() + right.ToString();
			if (rightAnswer == answer) {
				cutScene.GetComponent<CutScene>().SetStart(cutSceneName);
			}
		}
	}

	IEnumerator ReboundButton(GameObject button, GameObject panel, int num)
	{
		yield return new WaitForSeconds(0.25f);
		SetPanel(panel, num);

		foreach (Transform item in panel.transform) {
			if (item.name == "Num" + num) {
				item.gameObject.SetActive(true);
			} else {
				item.gameObject.SetActive(false);
			}
		}

		// Moves the button back by the same 0.015 local x that PressButton pushed it forward.
		iTween.MoveAdd(button, iTween.Hash("x", -0.015, "time", 0.25, "islocal", true, "easeType", "linear"));
		AnswerCheck();

		yield return new WaitForSeconds(0.25f);
		// Presses reopen only after a second 0.25-second wait, once the rebound motion has
		// finished.
		isPress = false;
	}


	public void PressButton(string name)
	{
		if (isPress) return;
		isPress = true;

		GameObject button = null;
		GameObject panel = null;
		int num = 0;

		switch (name) {
			case "left":
				left++;
				// Each dial wraps from 9 back to 0.
				if (left > 9) left = 0;
				button = leftButton;
				panel = leftPanel;
				FlagManager.Instance.SetFlag(leftPanelFlag, left);
				num = left;
				break;
			case "center":
				center++;
				if (center > 9) center = 0;
				button = centerButton;
				panel = centerPanel;
				FlagManager.Instance.SetFlag(centerPanelFlag, center);
				num = center;
				break;
			case "right":
				right++;
				if (right > 9) right = 0;
				button = rightButton;
				panel = rightPanel;
				FlagManager.Instance.SetFlag(rightPanelFlag, right);
				num = right;
				break;
		}
				
		iTween.MoveAdd(button, iTween.Hash("x", 0.015, "time", 0.25, "islocal", true, "easeType", "linear"));
		SingletonMonoBehaviour<SoundManager>.Instance.Play(soundName);
		StartCoroutine(ReboundButton(button, panel, num));
	}
}
