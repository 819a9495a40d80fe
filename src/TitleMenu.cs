/*
 * Drives the title screen's buttons: starting a new game, picking and confirming one of five save
 * slots, opening external pages, and confirming exit. Most handlers return early once
 * isButtonPressed is set, and NewGame and LoadGameConfirmYes set it so a second press cannot start
 * another transition; nothing here clears it. Panels and shadow overlays are toggled together, and
 * each cancel handler reverses what its opening handler activated. Actions that leave or cover the
 * menu wait 0.5 seconds in a coroutine after the confirm sound plays.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;

public class TitleMenu : MonoBehaviour {

	public GameObject buttonPanel;
	public GameObject shadow1;
	public GameObject shadow2;
	public GameObject shadow3;

	public GameObject loadPanel;
	public GameObject loadConfirmPanel;
	public Text loadConfirmText;

	/// <summary>
	/// Slot number chosen in LoadGameConfirm and read later by LoadGameConfirmYes when the load is
	/// carried out.
	/// </summary>
	string loadNumber;

	public GameObject exitConfirmPanel;

	public GameObject saveManager;

	public GameObject leftDoor;
	public GameObject rightDoor;

	bool isButtonPressed = false;

	void Start () {

	}

	void Update()
	{
	}

	public void NewGame()
	{
		if (isButtonPressed) return;
		isButtonPressed = true;
		SingletonMonoBehaviour<SoundManager>.Instance.Play("ok");
		SingletonMonoBehaviour<FadeManager>.Instance.LoadLevel("Exterior", 4.0f, 4.0f, "000000", true);

		// After the fade to the Exterior scene starts, flags, timer, items and object positions
		// are reset so the new game begins from initial values.
		FlagManager.Instance.Initialize();
		GameTimer.Instance.Reset();
		ItemManager.Instance.Initialize();
		ObjectPositionManager.Instance.Initialize();
		SingletonMonoBehaviour<AdMobManager>.Instance.HideBanner();
		leftDoor.GetComponent<Rotate>().RotateAdd();
		SingletonMonoBehaviour<SoundManager>.Instance.Play("olddoor");
		GameTimer.Instance.StartTimer();
	}

	public void LoadGame()
	{
		if (isButtonPressed) return;
		SingletonMonoBehaviour<SoundManager>.Instance.Play("ok");
		buttonPanel.SetActive(false);
		shadow1.SetActive(true);
		loadPanel.SetActive(true);

		// Collects the slot panels in hierarchy order so index i matches save slot i+1; the loop
		// below indexes five of them.
		List<Transform> panels = new List<Transform>();

		foreach (Transform panel in loadPanel.transform) {
			panels.Add(panel);	
		}

		for (int i = 0; i < 5; i++) {
			// Slots are keyed by the strings 1 to 5; a slot with no data returns null and its
			// panel keeps whatever text it already shows.
			SaveData data = saveManager.GetComponent<SaveManager>().LoadSaveData((i+1).ToString());
			if (data != null) {
				Text[] texts = panels[i].transform.GetComponentsInChildren<Text>();
				texts[0].GetComponent<Text>().text = data.dateTime;
				int sleepTime = (int)data.sleepTime;
				// Formats whole seconds as hours:minutes:seconds, e.g. 3725 gives 01:02:05
				// (3725/60/60=1, 3725/60%60=2, 3725%60=5).
				texts[2].GetComponent<Text>().text = string.Format("{0:00}:{1:00}:{2:00}", sleepTime/60/60, sleepTime/60%60, sleepTime%60);
			} 
		}

	}

	public void LoadGameCancel()
	{
		SingletonMonoBehaviour<SoundManager>.Instance.Play("cancel");
		buttonPanel.SetActive(true);
		shadow1.SetActive(false);
		loadPanel.SetActive(false);
	}

	public void LoadGameConfirm(string number)
	{

		SaveData data = saveManager.GetComponent<SaveManager>().LoadSaveData(number);
		// Choosing a slot with no save data does nothing, with no sound.
		if (data == null) return;

		SingletonMonoBehaviour<SoundManager>.Instance.Play("ok");

		loadNumber = number;
		// Prefixes the slot number to the confirmation text; LoadGameConfirmNo removes the first
		// character again, which restores the text only for one-character numbers such as 1 to 5.
		loadConfirmText.text = number + loadConfirmText.text;
		shadow2.SetActive(true);
		loadConfirmPanel.SetActive(true);
	}

	public void LoadGameConfirmYes()
	{
		// Set first so the other menu buttons ignore presses while the right door opens and MyLoad
		// loads the chosen slot.
		isButtonPressed = true;
		SingletonMonoBehaviour<SoundManager>.Instance.Play("ok");
		SingletonMonoBehaviour<AdMobManager>.Instance.HideBanner();
		shadow1.SetActive(false);
		shadow2.SetActive(false);
		loadPanel.SetActive(false);
		loadConfirmPanel.SetActive(false);
		rightDoor.GetComponent<Rotate>().RotateAdd();
		SingletonMonoBehaviour<SoundManager>.Instance.Play("olddoor");
		GameTimer.Instance.StartTimer();
		saveManager.GetComponent<SaveManager>().MyLoad(loadNumber);
	}

	public void LoadGameConfirmNo()
	{
		SingletonMonoBehaviour<SoundManager>.Instance.Play("cancel");
		loadConfirmText.text = loadConfirmText.text.Substring(1);
		shadow2.SetActive(false);
		loadConfirmPanel.SetActive(false);
	}

	public void Option()
	{
		if (isButtonPressed) return;
		SingletonMonoBehaviour<FadeManager>.Instance.Fade(FadeManager.FadeType.Out, 5f, 0.5f, "ff2200");

	}

	public void Osusume()
	{
		if (isButtonPressed) return;
		SingletonMonoBehaviour<SoundManager>.Instance.Play("ok");
		StartCoroutine(_Osusume());
	}

	IEnumerator _Osusume()
	{
		yield return new WaitForSeconds(0.5f);

		AndroidJavaObject plugin = new AndroidJavaObject("jp.basicinc.gamefeat.android.sdk.controller.GameFeatAppController");
		AndroidJavaClass unityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
		// Gets the current Android activity through UnityPlayer.currentActivity and passes it to
		// the plugin's show method, so this path needs an Android player.
		AndroidJavaObject activity = unityPlayer.GetStatic<AndroidJavaObject>("currentActivity");
		plugin.Call("show",activity);
	}

	public void MyGames()
	{
		if (isButtonPressed) return;
		SingletonMonoBehaviour<SoundManager>.Instance.Play("ok");
		StartCoroutine(_MyGames());
	}

	IEnumerator _MyGames()
	{
		yield return new WaitForSeconds(0.5f);

		Application.OpenURL("http://lorvirex.example/qg/escape_games.html");		
	}

	public void Review()
	{
		if (isButtonPressed) return;
		SingletonMonoBehaviour<SoundManager>.Instance.Play("ok");
		StartCoroutine(_Review());
	}

	IEnumerator _Review()
	{
		yield return new WaitForSeconds(0.5f);

		Application.OpenURL("https://play.google.com/store/apps/details?id=jp.lorvirex.zombiemanor");		
	}

	public void ExitConfirm()
	{
		if (isButtonPressed) return;
		SingletonMonoBehaviour<SoundManager>.Instance.Play("ok");
		StartCoroutine(_ExitConfirm());
	}

	IEnumerator _ExitConfirm()
	{
		yield return new WaitForSeconds(0.5f);
		// The interstitial is requested before the exit confirmation panel and its shadow appear.
		SingletonMonoBehaviour<AdMobManager>.Instance.ShowInterstitial();
		buttonPanel.SetActive(false);
		shadow1.SetActive(true);
		exitConfirmPanel.SetActive(true);
	}

	public void Exit()
	{
		SingletonMonoBehaviour<SoundManager>.Instance.Play("ok");
		SingletonMonoBehaviour<FadeManager>.Instance.Fade(FadeManager.FadeType.Out, 2.0f, 1.0f, "000000");
		SingletonMonoBehaviour<AdMobManager>.Instance.Exit();
		// DelayExit waits 2 seconds before Application.Quit, giving the fade and AdMobManager.Exit
		// time to run.
		StartCoroutine(DelayExit());

	}

	IEnumerator DelayExit()
	{
		yield return new WaitForSeconds(2.0f);
		Application.Quit();
	}

	public void ExitCancel()
	{
		SingletonMonoBehaviour<SoundManager>.Instance.Play("cancel");
		buttonPanel.SetActive(true);
		shadow1.SetActive(false);
		exitConfirmPanel.SetActive(false);
	}
}
