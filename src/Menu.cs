/*
 * Runs the in-game pause menu, where each public method is a button handler that plays an ok or
 * cancel sound and shows or hides panels. Closing the menu, either through Back or by using an
 * item, fades to black and restores the gameplay UI, camera, pause flag and timer. It then fades
 * back in and hides menuGroup. The item panel builds one button per owned item, and
 * chooseItemFlagName links ItemChoose, ItemUse and ItemBack. Saving goes from the slot list to a
 * confirm dialog, then SaveManager.MySave, then a success message, with shadow1 to shadow3 dimming
 * each layer.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System;
using System.Collections.Generic;
using UnityEngine.EventSystems;
using UnityEngine.Events;

public class Menu : MonoBehaviour {

	public GameObject cameraManager;
	public GameObject pausable;
	public GameObject player;
	public GameObject uiController;
	public GameObject menuGroup;

	// 背景をうっすら暗くする
	public GameObject shadow1;
	public GameObject shadow2;
	public GameObject shadow3;

	public GameObject buttons;

	// Itemメニュー関連
	public GameObject item;
	public GameObject scrollView1Content;
	public Text itemText;
	public GameObject itemView;
	public ScrollRect scrollView2;

	/// <summary>
	/// Flag key of the item picked in ItemChoose. While it is empty, ItemUse does nothing, and
	/// ItemBack resets it to empty.
	/// </summary>
	private string chooseItemFlagName = string.Empty;

	public GameObject eventObjects;
	public GameObject pausableObjects;

	// 移動不可能状態でSaveが出来ない状態か？
	public bool cantSave = false;
	/// <summary>
	/// When cantSave is true, Save opens this panel instead of the slot list.
	/// </summary>
	public GameObject cantSaveConfirm;

	// Saveメニュー関連
	public GameObject saveManager;
	public GameObject saveGroup;
	public GameObject saveConfirmGroup;
	/// <summary>
	/// Slot number kept from SaveConfirm until SaveConfirmYes passes it to SaveManager.MySave.
	/// </summary>
	private string saveNumber;
	public Text saveConfirmText;
	public GameObject saveSuccess;

	// タイトルに戻るメニュー関連
	public GameObject titleConfirmGroup;

	/// <summary>
	/// The sound and fade-out start at once, but the menu itself is torn down later in MenuClose.
	/// </summary>
	public void Back() {

		SingletonMonoBehaviour<SoundManager>.Instance.Play("cancel");

		SingletonMonoBehaviour<FadeManager>.Instance.Fade(FadeManager.FadeType.Out,
														  0.1f, 1f,
														  "000000");

		StartCoroutine(MenuClose());
	}

	/// <summary>
	/// Waits 0.2 s so the fade-out can darken the screen before gameplay state is restored behind
	/// it, then fades back in and hides the menu.
	/// </summary>
	private IEnumerator MenuClose() {

		yield return new WaitForSeconds(0.2f);

		SingletonMonoBehaviour<AdMobManager>.Instance.HideBanner();

		uiController.SetActive(true);

		cameraManager.GetComponent<CameraManager>().BackMenuCamera();

		pausable.GetComponent<Pausable>().pausing = false;

		// Unlike ItemUseMenuClose, this path also stops the player and resets the on-screen
		// buttons.
		player.GetComponent<CharaController>().StopAll();

		uiController.GetComponent<UIController>().ResetButtons();

		GameTimer.Instance.StartTimer();

		SingletonMonoBehaviour<FadeManager>.Instance.Fade(FadeManager.FadeType.In,
												  		  0.1f, 0f,
												  		  "000000");

		menuGroup.SetActive(false);

	}

	/// <summary>
	/// Adds one button per item whose flagValue is 1, and other values get no button. Only ItemBack
	/// destroys these buttons, so it must run before this is called again.
	/// </summary>
	public void Item() {

		SingletonMonoBehaviour<SoundManager>.Instance.Play("ok");

		buttons.SetActive(false);
		item.SetActive(true);

		// ItemのボタンのGameObject生成
		foreach (string flagName in ItemManager.Instance.items.Keys) {

			// ItemのFlagの値が1だったら
			if (ItemManager.Instance.items[flagName].flagValue == 1) {

				string itemName = ItemManager.Instance.items[flagName].name;

				// ボタンを生成
				GameObject buttonPrefab = (GameObject)Resources.Load("Prefabs/Items/Button");
				// From here on, item is the new button, a local that hides the item field used
				// above.
				GameObject item = Instantiate(buttonPrefab);

				// ボタンのテキストをitemNameに変える
				item.GetComponentInChildren<Text>().text = itemName;


				// Each listener captures its own copy of the key, so every button reports its own
				// item.
				string itemFlagName = flagName;

				// アイテムボタンを押されたらItemChoose()を呼ぶ
				item.GetComponent<Button>().onClick.AddListener(()=>{ItemChoose(itemFlagName);});

				// ボタンを1つスクロールビューにセット
				item.transform.SetParent(scrollView1Content.transform, false);


			}
		}


	}

	void OnPointerDown(BaseEventData data, string flagName) {
		ItemChoose(flagName);
	}

	private void AddEventTrigger(UnityAction<BaseEventData> action, string flagName, EventTriggerType triggerType) {
	}

	// アイテムメニューからアイテム選択メニューに戻る
	public void ItemBack(bool isSound) {

		// ItemUseMenuClose passes false, so using an item plays no cancel sound.
		if (isSound) {
			SingletonMonoBehaviour<SoundManager>.Instance.Play("cancel");
		}

		chooseItemFlagName = string.Empty;

		itemText.text = string.Empty;

		buttons.SetActive(true);
		item.SetActive(false);

		// Destroy is deferred to the end of the frame, so removing children while iterating the
		// transform does not disturb the loop.
		foreach (Transform button in scrollView1Content.transform) {
			Destroy(button.gameObject);
		}

		itemView.GetComponent<ItemView>().DestroyItem();



	}

	// アイテムメニューでアイテム選択
	public void ItemChoose(string flagName) {

		SingletonMonoBehaviour<SoundManager>.Instance.Play("ok");

		// A value of 1 is the top, so each new choice starts the description at its first line.
		scrollView2.verticalNormalizedPosition = 1f;

		// 現在choseしているアイテムの名前
		chooseItemFlagName = flagName;


		// アイテムの表示用OBJを削除
		itemView.GetComponent<ItemView>().DestroyItem();

		// アイテムの説明文
		string description = ItemManager.Instance.items[flagName].description;

		// A backslash marks a line break, so "Old key\Rusty" becomes the two lines "Old key" and
		// "Rusty", each ending in a newline.
		string[] descriptions = description.Split('\\');
		string newDescription = string.Empty;

		for (int i = 0; i < descriptions.Length; i++)
			newDescription += descriptions[i] + "\n";

		itemText.text = newDescription;

		// The prefab path comes from the flag key, so each item needs a prefab under Prefabs/Items
		// named exactly as its key.
		GameObject itemPrefab = (GameObject)Resources.Load("Prefabs/Items/" + flagName);
		GameObject item = Instantiate(itemPrefab);

		// アイテムの大きさを調整
		int itemSize = ItemManager.Instance.items[flagName].menuSize;

		// Each axis is multiplied by menuSize, so a prefab scaled (1, 1, 1) with menuSize 3
		// becomes (3, 3, 3).
		Vector3 scale = new Vector3(item.transform.localScale.x * itemSize, 
		                     		item.transform.localScale.y * itemSize, 
		                     		item.transform.localScale.z * itemSize);

		item.transform.localScale = scale;


		item.transform.SetParent(itemView.transform, false);
	
		// 初期値を保存しておく
		itemView.GetComponent<ItemView>().SetItem(scale, itemSize);
	}

	/// <summary>
	/// アイテムメニューでアイテム決定して、実際にアイテムをuse.
	/// </summary>
	public void ItemUse() {
		// Nothing happens until ItemChoose has set a flag key.
		if (chooseItemFlagName != string.Empty) {

			SingletonMonoBehaviour<SoundManager>.Instance.Play("ok");

			StartCoroutine (ItemUseMenuClose());
		}
	}

	/// <summary>
	/// The item is used while chooseItemFlagName still holds the key, and ItemBack clears it, so
	/// that order must stay. The last wait lets the fade-in run before menuGroup is hidden.
	/// </summary>
	private IEnumerator ItemUseMenuClose() {

		SingletonMonoBehaviour<FadeManager>.Instance.Fade(FadeManager.FadeType.Out,
														  0.1f, 1f, 
														  "000000");
		
		yield return new WaitForSeconds(0.1f);
		
		player.GetComponent<CharaController>().ItemUse(chooseItemFlagName);
		ItemBack(false);
		SingletonMonoBehaviour<AdMobManager>.Instance.HideBanner();
		uiController.SetActive(true);
		cameraManager.GetComponent<CameraManager>().BackMenuCamera();
		pausable.GetComponent<Pausable>().pausing = false;
		
		GameTimer.Instance.StartTimer();
		
		SingletonMonoBehaviour<FadeManager>.Instance.Fade(FadeManager.FadeType.In,
														  0.1f, 0f, 
														  "000000");
		
		yield return new WaitForSeconds(0.1f);
		
		menuGroup.SetActive(false);
	}

	public void Save() {

		// Both branches dim the screen with shadow1, and only the panel on top differs.
		if (!cantSave) {

			SingletonMonoBehaviour<SoundManager>.Instance.Play("ok");

			shadow1.SetActive(true);
			saveGroup.SetActive(true);
			
			ShowSaveDataList();

		} else {

			SingletonMonoBehaviour<SoundManager>.Instance.Play("cancel");

			shadow1.SetActive(true);
			cantSaveConfirm.SetActive(true);
		}
	}

	public void CantSaveOK() {

		SingletonMonoBehaviour<SoundManager>.Instance.Play("ok");
		
		shadow1.SetActive(false);
		cantSaveConfirm.SetActive(false);
	}

	/// <summary>
	/// Fills slots 1 to 5 in child order, so saveGroup needs at least five children. Slots with no
	/// data keep their current text, texts[0] gets the date and texts[2] the play time.
	/// </summary>
	private void ShowSaveDataList() {

		List<Transform> saveFiles = new List<Transform>();

		foreach (Transform file in saveGroup.transform)
			saveFiles.Add(file);
			
		for (int i = 0; i < 5; i++) {
			
			SaveData data;
			
			data = saveManager.GetComponent<SaveManager>().LoadSaveData((i+1).ToString());


			if (data != null) {

				Text[] texts = saveFiles[i].transform.GetComponentsInChildren<Text>();

				texts[0].GetComponent<Text>().text = data.dateTime;

				// The value is truncated to whole seconds and shown as hours:minutes:seconds, so
				// 3725 becomes 01:02:05.
				int time = (int)data.sleepTime;

				texts[2].GetComponent<Text>().text = string.Format("{0:00}:{1:00}:{2:00}", time / 60 / 60, time / 60 % 60, time % 60);
			}
		}

	}

	public void SaveBack() {

		SingletonMonoBehaviour<SoundManager>.Instance.Play("cancel");

		shadow1.SetActive(false);
		saveGroup.SetActive(false);
	}

	/// <summary>
	/// 数字をクリックしたとき
	/// </summary>
	public void SaveConfirm(string num) {

		SingletonMonoBehaviour<SoundManager>.Instance.Play("ok");

		// The slot number is prepended to the text, and SaveConfirmYes or SaveConfirmNo each strip
		// one leading character. The text therefore returns to its base only for a one-character
		// num.
		saveNumber = num;
		saveConfirmText.text = num + saveConfirmText.text;
		shadow2.SetActive(true);
		saveConfirmGroup.SetActive(true);
	}

	public void SaveConfirmYes() { // 確認画面にてはいを押したとき

		SingletonMonoBehaviour<SoundManager>.Instance.Play("ok");

		// Event and pausable object positions are recorded before MySave writes the slot.
		eventObjects.GetComponent<EventObjects>().SaveObjectPosition();
		pausableObjects.GetComponent<Pausable>().SavePausableObjectPosition();

		shadow2.SetActive(false);
		saveConfirmGroup.SetActive(false);

		saveConfirmText.text = saveConfirmText.text.Substring(1);

		saveManager.GetComponent<SaveManager>().MySave(saveNumber);

		// Reloads the slot list after MySave so the saved slot shows its new date and time.
		ShowSaveDataList();


		// shadow3 dims over the slot list while the success message shows, and SaveSuccessOK hides
		// both.
		shadow3.SetActive(true);
		saveSuccess.SetActive(true);
	}

	/// <summary>
	/// 確認画面にていいえを押したとき
	/// </summary>
	public void SaveConfirmNo() {

		SingletonMonoBehaviour<SoundManager>.Instance.Play("cancel");

		saveConfirmText.text = saveConfirmText.text.Substring(1);
		shadow2.SetActive(false);
		saveConfirmGroup.SetActive(false);
	}

	/// <summary>
	/// セーブが成功したメッセージのOK
	/// </summary>
	public void SaveSuccessOK() {

		SingletonMonoBehaviour<SoundManager>.Instance.Play("ok");

		shadow3.SetActive(false);
		saveSuccess.SetActive(false);
	}

	public void TitleConfirm() {

		SingletonMonoBehaviour<SoundManager>.Instance.Play("ok");

		shadow1.SetActive(true);
		titleConfirmGroup.SetActive(true);
	}

	/// <summary>
	/// The timer is reset before the fade to the Title scene. The banner is hidden here because
	/// MenuClose is not called on this path.
	/// </summary>
	public void TitleConfirmYes() {

		SingletonMonoBehaviour<SoundManager>.Instance.Play("ok");

		GameTimer.Instance.Reset();

		SingletonMonoBehaviour<FadeManager>.Instance.LoadLevel("Title", 2f, 1f, "000000", false);
		

		SingletonMonoBehaviour<AdMobManager>.Instance.HideBanner();
	}

	public void TitleConfirmNo() {

		SingletonMonoBehaviour<SoundManager>.Instance.Play("cancel");

		shadow1.SetActive(false);
		titleConfirmGroup.SetActive(false);
	}

}
