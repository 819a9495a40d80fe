/*
 * Drives the player character: UI buttons set moveDirection and Animator bools, and Update applies
 * gravity, turning and CharacterController movement each frame unless a NavMeshAgent walk is
 * running. Start restores position and life from save data, then from the FadeManager scene
 * handoff, and clears each so it applies once. Life from 0 to 3 selects white, yellow or red
 * button sprites. Hits arrive through trigger colliders carrying Attack, and death disables
 * control and loads the game-over scene.
 */
using UnityEngine;
using System.Collections;

public class CharaController : MonoBehaviour {
	public bool isControllable;

	public CharacterController controller;
	public Animator animator;
	private AnimatorStateInfo animInfo;

	public GameObject cutScene;
	public GameObject eventTouch;

	public GameObject itemTouch;
	private float itemTouchTime;

	public GameObject checkButton;

	public GameObject walkButton;
	public GameObject runButton;
	public Sprite walkWhite;
	public Sprite runWhite;
	public Sprite walkYellow;
	public Sprite runYellow;
	public Sprite walkRed;
	public Sprite runRed;

	public GameObject pausable;
	public GameObject uiController;
	public GameObject menuGroup;
	public GameObject menu;
	public GameObject cameraManager;

	/// <summary>
	/// Life is clamped to 3 by Recovery; below 2 the buttons turn yellow, below 1 red, and at 0 or
	/// less the player dies.
	/// </summary>
	public float life = 3f;

	/// <summary>
	/// The vector is local space: z is the forward speed set by the buttons, and y is the vertical
	/// velocity from jumping and gravity.
	/// </summary>
	public Vector3 moveDirection = Vector3.zero;

	public bool isRun;
	public bool isRotate;
	/// <summary>
	/// isDamage blocks further hits until the Damage animation has played through, while isDeath
	/// stays set.
	/// </summary>
	private bool isDamage;
	private bool isDeath;
	public bool isCutScene;

	public float gravity = 30f;
	public float speedJump = 6.5f;
	public float speedWalk = 1f;
	public float speedRun = 3.5f;
	public float speedPush = 0.3f;
	public float speedBack = -1.0f;
	/// <summary>
	/// The sign is flipped by TurnToLeft and TurnToRight, and the magnitude is in degrees per
	/// second.
	/// </summary>
	public float speedRotate = 140f;

	private string attackTag = "Attack";
	private string enemyAttackTag = "EnemyAttack";
	private string deathTag = "Death";
	private string fallTag = "Fall";

	/// <summary>
	/// The agent is enabled only during scripted walks, so it does not compete with the
	/// CharacterController.
	/// </summary>
	private NavMeshAgent agent;
	private bool isMoveToTarget;
	public GameObject targets;
	private Transform target;
	private string targetTag = "Target";
	private string targetName;

	public string damageVoice = "aa";
	public string deathVoice = "agofu";

	void Start () {
		SaveData saveData = FlagManager.Instance.saveData;
		// Save data applies only when sceneName is non-empty, and clearing sceneName keeps it from
		// being applied twice.
		if (saveData != null && saveData.sceneName != string.Empty) {
			// 保存データがから出ない場合
			Vector3 pos = new Vector3 (saveData.playerPositionX, saveData.playerPositionY, saveData.playerPositionZ);
			transform.position = pos;
			Vector3 rot = new Vector3 (0f, saveData.playerRotationY, 0f);
			transform.eulerAngles = rot;

			life = saveData.playerLife;
			saveData.sceneName = string.Empty;
		}

		controller = GetComponent <CharacterController>();
		animator = GetComponent <Animator>();
		agent = GetComponent <NavMeshAgent> ();
		agent.enabled = false;

		// FadeManager.position is read as [x, y, z, yaw], so it needs at least four entries.
		if (FadeManager.Instance.position != null && FadeManager.Instance.position.Length > 0) {
			transform.localPosition = new Vector3 (FadeManager.Instance.position [0], FadeManager.Instance.position [1], FadeManager.Instance.position [2]);
			transform.eulerAngles = new Vector3 (0f, FadeManager.Instance.position [3], 0f);

			cameraManager.GetComponent <CameraManager> ().ChangeCamera (FadeManager.Instance.cameraName);

			// SwitchR toggles isRun, carrying run mode over from the previous scene.
			if (FadeManager.Instance.isRun) {
				SwitchR ();
			}

			life = FadeManager.Instance.life;

			FadeManager.Instance.position = null;
			FadeManager.Instance.cameraName = null;
			FadeManager.Instance.isRun = false;
			FadeManager.Instance.life = 0;
		}

		// Life 1.5 selects yellow and 0.5 selects red, while 2 or more leaves the sprites as they
		// are.
		if (life < 1f) {
			walkButton.GetComponent <UnityEngine.UI.Image> ().sprite = walkRed;
			runButton.GetComponent <UnityEngine.UI.Image> ().sprite = runRed;
		} else if (life < 2f) {
			walkButton.GetComponent <UnityEngine.UI.Image> ().sprite = walkYellow;
			runButton.GetComponent <UnityEngine.UI.Image> ().sprite = runYellow;
		}
	}

	void Update () {
		// During an agent walk the whole block is skipped, including gravity.
		if (!isMoveToTarget) {
			// Gravity accumulates in y until the character is grounded; with gravity 30 and a 0.02
			// s frame, y drops by 0.6 per frame.
			moveDirection.y -= gravity * Time.deltaTime;

			// Converting to world space makes the forward z component follow the character's
			// facing.
			Vector3 globalDirection = transform.TransformDirection(moveDirection);

			if (isRotate) {
				// At speedRotate -140 and 60 fps, the yaw changes by about -2.33 degrees per
				// frame.
				transform.eulerAngles = new Vector3(transform.eulerAngles.x, transform.eulerAngles.y + speedRotate * Time.deltaTime, transform.eulerAngles.z);
			}

			controller.Move (globalDirection * Time.deltaTime);

			if (controller.isGrounded) {
				animator.SetBool ("jump", false);
				moveDirection.y = 0;
			}

			// The damage flag clears once the Damage state has played through once (normalizedTime
			// >= 1), and this also allows hits again.
			if (animator.GetBool ("damage")) {
				animInfo = animator.GetCurrentAnimatorStateInfo (0);
				if (animInfo.fullPathHash == Animator.StringToHash ("Base Layer.Damage") && animInfo.normalizedTime >= 1.0f) {
					animator.SetBool ("damage", false);
					isDamage = false;
				}
			}

			// The item touch overlay hides itself after one second of being active.
			if (itemTouch.activeSelf) {
				itemTouchTime += Time.deltaTime;
				if (itemTouchTime >= 1f) {
					itemTouchTime = 0f;
					itemTouch.GetComponent <ItemTouch> ().SetInactive ();
				}
			}
		}
	}

	/// <summary>
	/// The named child of targets becomes the destination, and the name must exist. Arrival is
	/// detected in OnTriggerEnter by a Target-tagged collider with the same name.
	/// </summary>
	public void MoveToTarget (string targetName, bool isRun) {
		isMoveToTarget = true;

		agent.updateRotation = true;

		if (isRun) {
			animator.SetBool ("run", true);
			agent.speed = speedRun;
		} else {
			animator.SetBool ("walk", true);
			agent.speed = speedWalk;
		}

		foreach (Transform childTransform in targets.transform) {
			if (childTransform.name == targetName) {
				target = childTransform;
				this.targetName = targetName;
				break;
			}
		}
		// The agent is enabled before SetDestination because a destination can only be set on an
		// active agent.
		agent.enabled = true;
		agent.SetDestination(target.position);
	}

	public void MoveBackToTarget (string targetName) {
		isMoveToTarget = true;

		// Rotation updates are turned off so the character keeps its facing while reversing.
		agent.updateRotation = false;

		animator.SetBool ("back", true);
		// speedBack is negative, so negating it gives the agent a positive speed, for example -1
		// becomes 1.
		agent.speed = speedBack * -1f;

		foreach (Transform childTransform in targets.transform) {
			if (childTransform.name == targetName) {
				target = childTransform;
				this.targetName = targetName;
				break;
			}
		}
		agent.enabled = true;
		agent.SetDestination(target.position);
	}

	public void MoveToForward () {
		// Input is ignored while not controllable, airborne, pushing or hurt, and the same guard
		// is repeated in the turn, jump and run switches.
		if (!isControllable || !controller.isGrounded || animator.GetBool ("push") || animator.GetBool ("damage")) {
			return;
		}

		if (isRun) {
			animator.SetBool ("run", true);
			animator.SetBool ("walk", false);
			moveDirection.z = speedRun;
		} else {
			animator.SetBool ("walk", true);
			animator.SetBool ("run", false);
			moveDirection.z = speedWalk;
		}
	}

	public void MoveToBack () {
		if (!isControllable || !controller.isGrounded || animator.GetBool ("damage")) {
			return;
		}

		animator.SetBool ("walk", false);
		animator.SetBool ("run", false);
		animator.SetBool ("back", true);
		moveDirection.z = speedBack;
	}

	public void Push () {
		// Push hides the check button and moves slowly forward at speedPush, and the push flag
		// then blocks forward, turn and jump input until Stop.
		checkButton.SetActive (false);

		animator.SetBool ("push", true);
		animator.SetBool ("walk", false);
		animator.SetBool ("run", false);

		moveDirection.z = speedPush;
	}

	public void Stop () {
		// Returning early while airborne keeps the forward speed through a jump.
		if (!controller.isGrounded) {
			return;
		}

		moveDirection.z = 0;

		// While turning in place, the walk animation is kept.
		if (isRotate) {
			animator.SetBool ("walk", true);
			animator.SetBool ("run", false);
		} else {
			animator.SetBool ("walk", false);
			animator.SetBool ("run", false);
		}

		animator.SetBool ("back", false);
		animator.SetBool ("push", false);
	}

	public void StopAll () {
		// StopRotate runs first so Stop sees isRotate as false, and the explicit clears afterwards
		// cover the airborne case where Stop returns early.
		StopRotate ();
		Stop ();
		animator.SetBool ("walk", false);
		animator.SetBool ("run", false);
	}

	public void TurnToLeft () {
		if (!isControllable || !controller.isGrounded || animator.GetBool ("push") || animator.GetBool ("damage")) {
			return;
		}

		isRotate = true;

		// The run animation is chosen only in run mode at full run speed, so turning while
		// standing in run mode shows walk. Moving backward shows back.
		if (moveDirection.z >= 0f) {
			if (isRun && moveDirection.z >= speedRun) {
				animator.SetBool ("run", true);
			} else {
				animator.SetBool ("walk", true);
			}
			animator.SetBool ("back", false);
		} else {
			animator.SetBool ("run", false);
			animator.SetBool ("walk", false);
			animator.SetBool ("back", true);
		}

		// A negative rotation speed turns left, and TurnToRight makes it positive again.
		if (speedRotate > 0) {
			speedRotate *= -1f;
		}
	}

	public void TurnToRight () {
		if (!isControllable || !controller.isGrounded || animator.GetBool ("push") || animator.GetBool ("damage")) {
			return;
		}

		isRotate = true;

		if (moveDirection.z >= 0f) {
			if (isRun && moveDirection.z >= speedRun) {
				animator.SetBool ("run", true);
			} else {
				animator.SetBool ("walk", true);
			}
			animator.SetBool ("back", false);

		} else {
			animator.SetBool ("run", false);
			animator.SetBool ("walk", false);
			animator.SetBool ("back", true);
		}

		if (speedRotate < 0) {
			speedRotate *= -1f;
		}
	}

	public void StopRotate () {
		isRotate = false;

		// Animations are cleared only if the character isn't also moving forward or back.
		if (moveDirection.z == 0f) {
			animator.SetBool ("run", false);
			animator.SetBool ("walk", false);
			animator.SetBool ("back", false);
		}
	}

	public void Jump () {
		if (!isControllable || !controller.isGrounded || animator.GetBool ("push") || animator.GetBool ("damage")) {
			return;
		}

		animator.SetBool ("jump", true);
		// A jump speed of 6.5 against gravity 30 reaches its apex after about 0.22 s.
		moveDirection.y = speedJump;
	}

	public void SwitchRun () {
		if (!isControllable || !controller.isGrounded || animator.GetBool ("push") || animator.GetBool ("damage")) {
			return;
		}

		// SwitchR has no guard, so Start can call it during the scene handoff.
		SwitchR ();
	}

	private void SwitchR () {
		if (isRun) {
			// The speed changes only when moving forward, so a backward move keeps its speed. The
			// visible button shows the current mode.
			if (moveDirection.z > 0f) {
				animator.SetBool ("walk", true);
				animator.SetBool ("run", false);
				moveDirection.z = speedWalk;
			}
			runButton.SetActive (false);
			walkButton.SetActive (true);
		} else {
			if (moveDirection.z > 0f) {
				animator.SetBool ("run", true);
				animator.SetBool ("walk", false);
				moveDirection.z = speedRun;
			}
			runButton.SetActive (true);
			walkButton.SetActive (false);
		}

		isRun = !isRun;
	}

	public void Check () {
		if (!isControllable || !controller.isGrounded || animator.GetBool ("damage")) {
			return;
		}

		moveDirection.z = 0f;
		animator.SetBool ("run", false);
		animator.SetBool ("walk", false);
		// Check halts the character and shows the event touch object.
		eventTouch.SetActive (true);
	}

	public void ItemUse (string chooseItemFlagName) {
		moveDirection.z = 0f;
		animator.SetBool ("run", false);
		animator.SetBool ("walk", false);

		// Items flagged isSelf start a cut scene, and other items go to the item touch overlay,
		// which Update hides after one second.
		if (ItemManager.Instance.items [chooseItemFlagName].isSelf) {
			cutScene.GetComponent <CutScene> ().SetStart (chooseItemFlagName);
		} else {
			itemTouch.GetComponent <ItemTouch> ().item = chooseItemFlagName;
			itemTouch.SetActive (true);
		}
	}

	public void Menu () {
		if (!isControllable || !controller.isGrounded) {
			return;
		}

		SoundManager.Instance.Play ("menu");

		// The fade-out starts first, and the coroutine waits 0.2 s before swapping to the menu.
		FadeManager.Instance.Fade (FadeManager.FadeType.Out, 0.1f, 1f, "000000");
		StartCoroutine (MenuOpen());
	}

	private IEnumerator MenuOpen () {
		yield return new WaitForSeconds (0.2f);
		// The coroutine pauses gameplay, hides the controls, shows the menu and its camera, shows
		// the banner, stops the timer, and then fades back in.
		pausable.GetComponent <Pausable> ().pausing = true;
		uiController.SetActive (false);
		menuGroup.SetActive (true);
		cameraManager.GetComponent <CameraManager> ().MenuCamera ();
		AdMobManager.Instance.ShowBanner ();
		GameTimer.Instance.StopTimer ();

		FadeManager.Instance.Fade (FadeManager.FadeType.In, 0.1f, 0f, "000000");
	}

	public void ControllerDisable () {
		isControllable = false;
		// Forward speed and rotation are also halted so losing control does not leave the
		// character sliding or spinning.
		moveDirection.z = 0f;
		isRotate = false;
		animator.SetBool ("run", false);
		animator.SetBool ("walk", false);
		animator.SetBool ("back", false);
	}

	public void ControllerEnable () {
		isControllable = true;
	}

    private void OnTriggerEnter (Collider collider) {
		// An agent walk ends when the character touches its named target, which stops all motion
		// and disables the agent.
		if (isMoveToTarget) {
			if (collider.gameObject.tag == targetTag && collider.gameObject.name == targetName) {
				isMoveToTarget = false;
				StopAll ();
				agent.Stop ();
				agent.enabled = false;
			}
		}

		// Both attack tags must carry an Attack component. The hit sound plays at the attacker,
		// and isDamage blocks repeat hits until the Damage animation ends.
		if (collider.tag == attackTag || collider.tag == enemyAttackTag) {
			if (isDamage || isDeath) {
				return;
			}
			isDamage = true;

			float damagePoint = collider.gameObject.GetComponent <Attack> ().damagePoint;
			string damageSound = collider.gameObject.GetComponent <Attack> ().damageSound;
			SoundManager.Instance.SetPlay (collider.transform.gameObject, damageSound);

			Damage (damagePoint, damageSound);
		}
	}

	/// <summary>
	/// Damage has no isDamage guard of its own. For example, life 3 with 1 damage keeps white, 2
	/// becomes yellow and 1 becomes red, and reaching 0 plays the death voice and loads GameOver.
	/// </summary>
	public void Damage (float damagePoint, string attackSound){
		StopAll ();
		life -= damagePoint;

		if (life <= 0f) {
			SoundManager.Instance.SetPlay (gameObject, deathVoice);
			walkButton.GetComponent <UnityEngine.UI.Image> ().sprite = walkRed;
			runButton.GetComponent <UnityEngine.UI.Image> ().sprite = runRed;

			isDeath = true;
			ControllerDisable ();

			animator.SetBool ("death", true);
			FadeManager.Instance.LoadLevel ("GameOver", 4f, "000000", false);
		} else if (life < 1f) {
			SoundManager.Instance.SetPlay (gameObject, damageVoice);
			walkButton.GetComponent <UnityEngine.UI.Image> ().sprite = walkRed;
			runButton.GetComponent <UnityEngine.UI.Image> ().sprite = runRed;

			animator.SetBool ("damage", true);
		} else if (life < 2f) {
			SoundManager.Instance.SetPlay (gameObject, damageVoice);
			walkButton.GetComponent <UnityEngine.UI.Image> ().sprite = walkYellow;
			runButton.GetComponent <UnityEngine.UI.Image> ().sprite = runYellow;

			animator.SetBool ("damage", true);
		} else {
			SoundManager.Instance.SetPlay (gameObject, damageVoice);

			animator.SetBool ("damage", true);
		}
	}

	public void Recovery (float recoveryPoint) {
		// Life is clamped at 3; for example, 0.5 + 2 gives 2.5 and white sprites, and life below 0
		// leaves the sprites unchanged.
		life += recoveryPoint;
		if (life > 3f) {
			life = 3f;
		}

		if (life >= 2f) {
			walkButton.GetComponent <UnityEngine.UI.Image> ().sprite = walkWhite;
			runButton.GetComponent <UnityEngine.UI.Image> ().sprite = runWhite;
		} else if (life >= 1f) {
			walkButton.GetComponent <UnityEngine.UI.Image> ().sprite = walkYellow;
			runButton.GetComponent <UnityEngine.UI.Image> ().sprite = runYellow;
		} else if (life >= 0f) {
			walkButton.GetComponent <UnityEngine.UI.Image> ().sprite = walkRed;
			runButton.GetComponent <UnityEngine.UI.Image> ().sprite = runRed;
		}
	}
}
