/*
 * Starts a named cut scene through CutScene.SetStart when a matching object touches this one.
 * Trigger contacts go through Action, which checks flags, a falling-only rule for jump events, the
 * tag, and an optional item or object name. Collision contacts check only the single flag and the
 * tag, and inspector booleans choose which physics callbacks react.
 */
using UnityEngine;
using System;

public class OnEvent : MonoBehaviour {

	public GameObject cutScene;
	public string cutSceneName;

	public string eventTag = "EventTouch";
	private string nothingItemEvent = "NothingItemEvent";
	public string confirmItem = string.Empty;

	public int confirmValue;
	public string confirmFlag = string.Empty;

	public string[] confirmFlags;
	public int[] confirmValues;

	public string[] confirmOrFlags;
	public int[] confirmOrValues;

	public string objectName = string.Empty;

	public bool isTriggerEnter = true;
	public bool isTriggerExit = false;
	public bool isTriggerStay = false;

	public bool isJump = false;

	public bool isCollisionEnter = false;
	public bool isCollisionExit = false;
	public bool isCollisionStay = false;


	public bool isPositionSave = false;

	/// <summary>
	/// A confirmFlag value of -1 hides this object at start and -2 shows it, while other values
	/// leave it as placed.
	/// </summary>
	void Start() {
		
		if(confirmFlag != string.Empty && FlagManager.Instance.flags[confirmFlag] == -1) {
			gameObject.SetActive(false);
		} else if(confirmFlag != string.Empty && FlagManager.Instance.flags[confirmFlag] == -2) {
			gameObject.SetActive(true);
		}
	}

	private void Action(Collider collider) {

		// 条件フラグの値とONEVENTの値が異なっていたらなにもしない
		if(confirmFlag != string.Empty && FlagManager.Instance.flags[confirmFlag] != confirmValue) {
			return;
		}

		// Every confirmFlags entry must equal the confirmValues entry at the same index, so
		// confirmValues needs at least as many elements.
		if (confirmFlags != null) {

			for (int i = 0; i < confirmFlags.Length; i++) {

				if (FlagManager.Instance.flags [confirmFlags [i]] != confirmValues [i]) {
					return;
				}
			}

		}

		// At least one OR pair must match. With flags {A, B} and values {1, 2}, A = 0 and B = 2
		// passes on the second pair, while B = 0 reaches the last index and returns. An empty
		// array skips the loop and passes.
		if (confirmOrFlags != null) {
			
			for (int i = 0; i < confirmOrFlags.Length; i++) {
				
					if (FlagManager.Instance.flags [confirmOrFlags [i]] == confirmOrValues [i]) {
						break;
					}
					// どのOR条件も満たさなければなにもしない
					if (i == confirmOrFlags.Length - 1) {
						return;
					}

			}
			
		}


		if (isJump) {

			// ジャンプOnEventは上昇中は無反応
			if (cutScene.GetComponent<CutScene> ().player.GetComponent<CharaController> ().controller.velocity.y >= -0.05) {
				return;
			}
		}



		// ONEVENTのTAGがTagと同じだったら
		if (collider.tag == eventTag) {
			
			// With neither an item nor an object name set, the tag alone decides. If both are set,
			// each match calls SetStart separately.
			if(confirmItem == string.Empty && objectName == string.Empty) {
				cutScene.GetComponent<CutScene>().SetStart(cutSceneName);
			} else {
				
				if (confirmItem != string.Empty) {

					// The collider must carry an ItemTouch component, and a match marks it as
					// touched.
					if (confirmItem == collider.gameObject.GetComponent<ItemTouch>().item) {
						collider.gameObject.GetComponent<ItemTouch>().isItemTouched = true;
						cutScene.GetComponent<CutScene>().SetStart(cutSceneName);
					}
				}
				
				if (objectName != string.Empty) {

					if (objectName == collider.gameObject.name) {
						cutScene.GetComponent<CutScene>().SetStart(cutSceneName);
					}
				}



			}


		}
	}

	// withに指定したタグのオブジェクトに当たったら
	private void OnTriggerEnter(Collider collider) {
		if (!isTriggerEnter) {
			return;
		}

		Action (collider);
	}

	private void OnTriggerExit(Collider collider) {
		if (!isTriggerExit) {
			return;
		}
		
		Action (collider);
	}

	private void OnTriggerStay(Collider collider) {
		if (!isTriggerStay) {
			return;
		}
		
		Action (collider);
	}

	/// <summary>
	/// Collision callbacks skip the AND, OR, jump, item and name checks that Action applies.
	/// </summary>
	private void OnCollisionEnter(Collision collision) {
		if (!isCollisionEnter) {
			return;
		}

		// 条件フラグの値が違ったら
		if(confirmFlag != string.Empty && FlagManager.Instance.flags[confirmFlag] != confirmValue)
			return;

		// ONEVENTのTAGがTagと同じだったら
		if (collision.gameObject.tag == eventTag) {

			cutScene.GetComponent<CutScene>().SetStart(cutSceneName);
		}
	}

	private void OnCollisionExit(Collision collision) {
		if (!isCollisionExit) {
			return;
		}

		// 条件フラグの値が違ったら
		if(confirmFlag != string.Empty && FlagManager.Instance.flags[confirmFlag] != confirmValue)
			return;

		// ONEVENTのTAGがTagと同じだったら
		if (collision.gameObject.tag == eventTag) {

			cutScene.GetComponent<CutScene>().SetStart(cutSceneName);
		}
	}

	private void OnCollisionStay(Collision collision) {
		if (!isCollisionStay) {
			return;
		}

		// 条件フラグの値が違ったら
		if(confirmFlag != string.Empty && FlagManager.Instance.flags[confirmFlag] != confirmValue)
			return;

		// ONEVENTのTAGがTagと同じだったら
		if (collision.gameObject.tag == eventTag) {

			cutScene.GetComponent<CutScene>().SetStart(cutSceneName);
		}
	}
}
