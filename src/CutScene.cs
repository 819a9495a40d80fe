/*
 * Runs scripted cutscenes from parsed rows. Each row holds a start time in its first cell and
 * commands in the rest. Update fires, in order, every row whose time the running clock has reached
 * and passes each command to Play. Play dispatches on the command tag to fades, sounds, flags,
 * items, text, documents, camera and object tweens, choices, branches and scene changes. While a
 * scene runs, the player's isCutScene is set and uiController is hidden; END or DETAILMODE stops
 * it, and SetStart replaces the rows and restarts the clock.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class CutScene : MonoBehaviour {

	/// <summary>
	/// Resource name under CutScenes/ that Start loads when it is non-empty; SetStart overwrites it
	/// with the scene it loads.
	/// </summary>
	public string cutSceneName;

	public CameraManager camManager;

	/// <summary>
	/// Index of the next row Update checks; rows before it have already played.
	/// </summary>
	private int cutSceneCount;
	/// <summary>
	/// True while the clock runs and rows fire. Setting it before Start autoplays the scene unless
	/// confirmFlag cancels it.
	/// </summary>
	public bool isStart;
	public int confirmValue;

	public GameObject uiController;
	public GameObject ui_Check;
	public GameObject player;
	public GameObject pausableObjects;
	public GameObject eventObjects;
	public GameObject eventText;
	public GameObject eventDocument;

	/// <summary>
	/// When non-empty, names a flag that must equal confirmValue for an autoplay to survive Start.
	/// </summary>
	public string confirmFlag = string.Empty;

	/// <summary>
	/// Camera name stored by the TempSave camera action and restored by TempLoad.
	/// </summary>
	private string tempCamera;

	/// <summary>
	/// RotateAround state: the object RotateAround action sets these fields and Update consumes
	/// them until the z angle lands in range.
	/// </summary>
	private bool isRotateAround;

	private GameObject rotateAroundObj;
	private float aroundX,aroundY,aroundZ;
	private float rotateAroundSpeed;
	private float rotateAroundTop,rotateAroundBottom;

	/// <summary>
	/// Seconds since the current scene started, compared with each row's start time.
	/// </summary>
	private float time;

	/// <summary>
	/// Rows, then cells, then the parts of a cell: part 0 is the tag with its colon, and the rest
	/// are its underscore-separated arguments, as built by CutSceneUtil.GetCutSceneData.
	/// </summary>
	private List<List<List<string>>> CutScenes = new List<List<List<string>>>();

	public GameObject choose;
	public GameObject chooseA;
	public GameObject chooseB;

	/// <summary>
	/// Scene names picked up from a CHOOSE command and started by SetStartA or SetStartB.
	/// </summary>
	private string chooseAScene;
	private string chooseBScene;


	private void Start() {
		if (cutSceneName != string.Empty) {
			CutScenes = CutSceneUtil.GetCutSceneData(cutSceneName);
		}
		// A set confirmFlag whose value differs from confirmValue cancels autoplay; e.g.
		// confirmValue 1 with the flag at 0 leaves isStart false and the UI visible.
		if (confirmFlag != string.Empty && FlagManager.Instance.flags[confirmFlag] != confirmValue) {
			isStart = false;
		}
		// cutSceneCount and time keep their default zero here, so the first row runs once its time
		// is reached.
		if (isStart) {
			uiController.SetActive(false);
			player.GetComponent<CharaController>().isCutScene = true;
		}
	}

	public void SetStartA() {
		SingletonMonoBehaviour<SoundManager>.Instance.Play( "ok" );
		choose.SetActive( false );
		SetStart(chooseAScene);
	}

	public void SetStartB() {
		SingletonMonoBehaviour<SoundManager>.Instance.Play( "ok" );
		choose.SetActive( false );
		SetStart(chooseBScene);
	}

	/// <summary>
	/// Loads the named scene's rows and restarts from row 0 at time 0; IFEVENT branches and the
	/// choice handlers also start scenes through here.
	/// </summary>
	public void SetStart(string cutSceneName) {
		this.cutSceneName = cutSceneName;
		CutScenes = CutSceneUtil.GetCutSceneData(cutSceneName);

		CutScenesStart();
	}

	/// <summary>
	/// Resets the check button, hides the event touch prompt and the controller UI, marks the
	/// player as in a cutscene, then rewinds the clock.
	/// </summary>
	private void CutScenesStart() {
		ui_Check.GetComponent<AndroidButton_UI>().ResetButton();
		player.GetComponent<CharaController>().eventTouch.SetActive(false);
		uiController.SetActive(false);
		player.GetComponent<CharaController>().isCutScene = true;
		cutSceneCount = 0;
		time = 0;
		isStart = true;
	}

	private void Update() {
		if (isStart) {
			//CutScene
			// A branch (IFEVENT) loads another scene mid-row; the old rows stop there.
			List<List<List<string>>> rows = CutScenes;
			for (int count = cutSceneCount; CutScenes == rows && count < CutScenes.Count; count++) {
				// The first cell's second part is the start time; e.g. a row "X:2.5,PLAYSOUND:ok"
				// fires once time reaches 2.5.
				float targetTime = float.Parse(CutScenes[count][0][1]);

				if (time >= targetTime) {
					// Rows are taken in order: with non-decreasing times, each fired row bumps
					// cutSceneCount by one, and the next frame resumes after it.
					cutSceneCount++;

					// Cell 0 holds only the time, so commands start at index 1 and run left to
					// right in the same frame.
					for (int value = 1; CutScenes == rows && value < CutScenes[count].Count; value++) {
						string tag = CutScenes[count][value][0];
						this.Play(tag, CutScenes[count][value]);
					}
				}
			}

			// The clock advances when neither text nor document is open, or when text is open in
			// auto-next mode; otherwise it holds still until both are closed.
			if (!eventText.activeSelf && !eventDocument.activeSelf || eventText.activeSelf && eventText.GetComponent<EventText>().isAutoNextLine) {
				time += Time.deltaTime;
			}
		}

		//RotateAround
		if (isRotateAround) {
			// Turns the object about the stored point, around its own forward axis, by
			// rotateAroundSpeed degrees per second.
			rotateAroundObj.transform.RotateAround(new Vector3(aroundX, aroundY, aroundZ), rotateAroundObj.transform.forward, rotateAroundSpeed * Time.deltaTime);
			// Stops once the z angle, read in the 0 to 360 range, lies between bottom and top,
			// then snaps to their midpoint; e.g. top 10 and bottom 0 end at z 5 with x and y
			// zeroed.
			if (rotateAroundObj.transform.eulerAngles.z <= rotateAroundTop) {
				if (rotateAroundObj.transform.eulerAngles.z >= rotateAroundBottom) {
					rotateAroundObj.transform.eulerAngles = new Vector3(0, 0, (rotateAroundTop + rotateAroundBottom) / 2);
					isRotateAround = false;
				}
			}
		}
	}

	/// <summary>
	/// Tags keep the trailing colon the parser leaves on them, and values[0] is the tag, so
	/// arguments start at values[1]. Unknown tags do nothing.
	/// </summary>
	private void Play( string tag, List<string> values ) {
		switch ( tag ) {
			case "ACTION:":
				SetAction( values );
				break;

			case "FADEOUT:":
				// values: tag, two floats, then a string, passed straight to FadeManager.Fade.
				SingletonMonoBehaviour<FadeManager>.Instance.Fade( FadeManager.FadeType.Out, float.Parse( values[1] ), float.Parse( values[2] ), values[3] );
				break;

			case "FADEIN:":
				SingletonMonoBehaviour<FadeManager>.Instance.Fade( FadeManager.FadeType.In, float.Parse( values[1] ), float.Parse( values[2] ), values[3] );
				break;

			case "PLAYSOUND:":
				PlaySound( values );
				break;

			case "SETPLAYSOUND:":
				SetPlaySound( values );
				break;

			case "STOPSOUND:":
				StopSound( values );
				break;

			case "PLAYBGM:":
				PlayBGM( values );
				break;

			case "STOPFADEBGM:":
				StopFadeBGM( values );
				break;

			case "SETVOLUME:":
				SetVolume( values );
				break;

			case "APPEAR:":
				AppearObject( values );
				break;

			case "TEXT:":
				Text(values);
				break;

			case "DOCUMENT:":
				Document(values);
				break;

			case "SCENECHANGE:":
				// Saves event and pausable object positions before leaving; EventObjects.Start
				// reads its part back on a later visit to this scene.
				eventObjects.GetComponent<EventObjects>().SaveObjectPosition();
				pausableObjects.GetComponent<Pausable>().SavePausableObjectPosition();

				// More than six values selects the long form: values[6] to values[9] become four
				// angles, values[10] an extra string, and the player's run state and life are
				// passed on. The short form uses only values[1] to values[5].
				if ( values.Count > 6 ) {

					float[] angles = new float[ 4 ];
					angles [ 0 ] = float.Parse( values[ 6 ] );
					angles [ 1 ] = float.Parse( values[ 7 ] );
					angles [ 2 ] = float.Parse( values[ 8 ] );
					angles [ 3 ] = float.Parse( values[ 9 ] );
					SingletonMonoBehaviour<FadeManager>.Instance.LoadLevel( values[1], float.Parse(values[2]), float.Parse(values[3]), values[4], bool.Parse(values[5]), angles, values[10], player.GetComponent<CharaController>().isRun, player.GetComponent<CharaController>().life );
				} else {
					SingletonMonoBehaviour<FadeManager>.Instance.LoadLevel( values[1], float.Parse( values[2] ), float.Parse( values[3] ), values[4], bool.Parse( values[5] ) );
				}
				break;


			case "SETFLAG:":
				int flagValue = 0;
				// "++" and "--" adjust the current value by one, and anything else is parsed as
				// the new value; e.g. a flag at 2 with "--" becomes 1.
				if ( values[2] == "++" ) {
					flagValue = FlagManager.Instance.flags[ values[1] ] + 1;
				} else if ( values[2] == "--" ) {
					flagValue = FlagManager.Instance.flags[ values[1] ] - 1;
				} else {
					flagValue = int.Parse(values[2]);
				}
				FlagManager.Instance.SetFlag( values[1], flagValue );

				break;

			case "SETITEMFLAG:":
				ItemManager.Instance.SetValue( values[1], int.Parse( values[2] ) );
				break;

			case "GETITEM:":
				// Same item update as SETITEMFLAG, then hides the check button; EventChecker's
				// OnTriggerStay can turn it back on while a trigger overlaps.
				ItemManager.Instance.SetValue(values[1], int.Parse(values[2]));
				ui_Check.SetActive(false);

				break;

			case "SETITEM:":
				SetItem(values);
				break;

			case "SETACTIVE:":
				// The name must match a direct child of pausableObjects or eventObjects. Otherwise
				// activeSetObj is null here.
				GameObject activeSetObj = GetObject(values[1]);
				activeSetObj.SetActive(bool.Parse(values[2]));
				break;

			case "CHOOSE:":
				SetChoose( values );
				break;

			case "DETAILMODE:":
				// Like END, it stops and rewinds the scene, but it leaves uiController hidden.
				isStart = false;
				cutSceneCount = 0;
				time = 0;
				player.GetComponent<CharaController>().isCutScene = false;
				player.GetComponent<CharaController>().itemTouch.SetActive( false );
				break;

			case "IFEVENT:":
				// values: flag name, expected value, then the scene to start on a match.
				if ( FlagManager.Instance.flags[ values[1] ] == int.Parse( values[2] ) ) {
					SetStart( values[ 3 ] );
				}
				break;

			case "IFEVENT+3:":
				// values: scene at 1, target sum at 2, and three flag names at 3 to 5; e.g. flags
				// 1, 0 and 2 with target 3 start the scene.
				int value = int.Parse( values[2] );
				int sum = FlagManager.Instance.flags[ values[3] ] + FlagManager.Instance.flags[ values[4] ] + FlagManager.Instance.flags[ values[5] ];
				if ( value == sum ) {
					SetStart( values[ 1 ] );
				}
				break;

			case "GASCAN:":
				GasCan();
				break;
	

			case "END:":
				// Stops and rewinds the clock, restores the controller UI and releases the player.
				isStart = false;
				cutSceneCount = 0;
				time = 0;
				uiController.SetActive(true);
				player.GetComponent<CharaController>().isCutScene = false;
				player.GetComponent<CharaController>().itemTouch.SetActive( false );
				break;
		}
	}


	/// <summary>
	/// values[1] picks the target: the player, the main camera, or otherwise a child of
	/// pausableObjects or eventObjects by name. values[2] is the action, and later values are its
	/// arguments. Unknown actions are ignored.
	/// </summary>
	private void SetAction( List<string> values ) {
		if ( values[1] == "Player" ) {
			switch ( values[2] ) {
				case "MoveToTarget":
					player.GetComponent<CharaController>().MoveToTarget( values[3], bool.Parse( values[4] ) );
					break;

				case "MoveBackToTarget":
					player.GetComponent<CharaController>().MoveBackToTarget( values[3] );
					break;

				case "MoveToForward":
					player.GetComponent<CharaController>().MoveToForward();
					break;

				case "MoveToBack":
					player.GetComponent<CharaController>().MoveToBack();
					break;

				case "SwitchRun":
					player.GetComponent<CharaController>().SwitchRun();
					break;

				case "RotateAdd":
					// walk stays on during the turn; when the tween ends, iTween sends the
					// StopRotate message to the player object.
					player.GetComponent<CharaController>().animator.SetBool("walk", true);
					float x = float.Parse(values[3]);float y = float.Parse(values[4]);float z = float.Parse(values[5]);
					// This local time is the tween length in seconds and hides the field time, so
					// the cutscene clock is untouched.
					float time = float.Parse(values[6]);
					string easetype = values[7];
					iTween.RotateAdd(player, iTween.Hash("amount", new Vector3( x, y, z), "time", time, "islocal", true, "easeType", easetype, "oncomplete", "StopRotate"));
					break;

				case "RotateTo":
					player.GetComponent<CharaController>().animator.SetBool("walk", true);
					float rotatedX = float.Parse(values[3]);float rotatedY = float.Parse(values[4]);float rotatedZ = float.Parse(values[5]);
					float rotatedTime = float.Parse(values[6]);
					string rotatedEasetype = values[7];
					iTween.RotateTo(player, iTween.Hash("rotation", new Vector3(rotatedX, rotatedY, rotatedZ), "time", rotatedTime, "islocal", true, "easeType", rotatedEasetype, "oncomplete", "StopRotate"));
					break;

				case "Stop":
					player.GetComponent<CharaController>().Stop();
					break;

				case "StopRotate":
					player.GetComponent<CharaController>().StopRotate();
					break;

				case "StopAll":
					player.GetComponent<CharaController>().StopAll();
					break;

				case "Recovery":
					player.GetComponent<CharaController>().Recovery( float.Parse( values[3]) );
					break;
			}
		} else if ( values[1] == "Camera" ) {
			switch ( values[2] ) {
				case "Move":
					float x = float.Parse(values[3]);
					float y = float.Parse(values[4]);
					float z = float.Parse(values[5]);
					float time = float.Parse(values[6]);
					string easetype = values[7];
					iTween.MoveTo(camManager.mainCamera.gameObject, iTween.Hash("position", new Vector3(x, y, z), "time", time, "islocal", true, "easeType", easetype));
					break;

				case "RotateTo":
					float rotatedX = float.Parse(values[3]);
					float rotatedY = float.Parse(values[4]);
					float rotatedZ = float.Parse(values[5]);
					float rotatedTime = float.Parse(values[6]);
					string rotatedEasetype = values[7];
					iTween.RotateTo(camManager.mainCamera.gameObject, iTween.Hash("rotation", new Vector3(rotatedX, rotatedY, rotatedZ), "time", rotatedTime, "islocal", true, "easeType", rotatedEasetype));
					break;

				case "Change":
					camManager.ChangeCamera( values[3] );
					break;

				case "TempSave":
					// Pairs with TempLoad, which switches back to the camera named here.
					tempCamera = camManager.currentCameraName;
					break;

				case "TempLoad":
					camManager.ChangeCamera( tempCamera );
					break;
			}
		} else {
			// The lookup tries pausableObjects' children first, then eventObjects', and keeps the
			// first name match.
			GameObject obj = GetObject( values[1] );
			foreach ( Transform childObj in pausableObjects.transform ) {
				if ( childObj.name == values[ 1 ] ) {
					obj = childObj.gameObject;
					break;
				}
			}
			if (obj == null) {
				foreach ( Transform childObj in eventObjects.transform ) {
					if ( childObj.name == values[ 1 ] ) {
						obj = childObj.gameObject;
						break;
					}
				}
			}

			switch ( values[2] ) {
				case "MoveTo":
					float x = float.Parse(values[3]);
					float y = float.Parse(values[4]);
					float z = float.Parse(values[5]);
					float time = float.Parse(values[6]);
					string easetype = values[7];
					iTween.MoveTo(obj, iTween.Hash("position", new Vector3(x, y, z), "time", time, "islocal", true, "easeType", easetype));
					break;

				case "RotateAdd":
					float rotX = float.Parse(values[3]);float rotY = float.Parse(values[4]);float rotZ = float.Parse(values[5]);
					float rotTime = float.Parse(values[6]);
					string rotEasetype = values[7];
					iTween.RotateAdd(obj, iTween.Hash("amount", new Vector3(rotX, rotY, rotZ), "time", rotTime, "islocal", true, "easeType", rotEasetype));
					break;

				case "RotateAround":
					// Only records the parameters, and Update performs the rotation each frame.
					// values: centre x, y and z, speed, then the top and bottom bounds for the z
					// angle.
					rotateAroundObj = obj;

					aroundX = float.Parse( values[3] );
					aroundY = float.Parse( values[4] );
					aroundZ = float.Parse( values[5] );
					rotateAroundSpeed = float.Parse( values[6] );

					rotateAroundTop = float.Parse( values[7] );
					rotateAroundBottom = float.Parse( values[8] );

					isRotateAround = true;
					break;

				case "RotateTo":
					float rotatedX = float.Parse(values[3]);float rotatedY = float.Parse(values[4]);float rotatedZ = float.Parse(values[5]);
					float rotatedTime = float.Parse(values[6]);
					string rotatedEasetype = values[7];
					iTween.RotateTo(obj, iTween.Hash("rotation", new Vector3(rotatedX, rotatedY, rotatedZ), "time", rotatedTime, "islocal", true, "easeType", rotatedEasetype));
					break;

				case "MoveToTarget":
					// The zombie actions need a ZombieController on the found object.
					obj.GetComponent<ZombieController>().MoveToTarget( values[3], bool.Parse( values[4] ) );
					break;

				case "StopMoveToTarget":
					obj.GetComponent<ZombieController>().StopMoveToTarget();
					break;

				case "ChangeState":
					obj.GetComponent<ZombieController>().ChangeState( values[3] );
					break;

				case "PositionSave":
					// Decides whether EventObjects.SaveObjectPosition records this object when the
					// scene changes.
					obj.GetComponent<OnEvent>().isPositionSave = bool.Parse(values[3]);
					break;
			}
		}
	}

	/// <summary>
	/// Searches the direct children of pausableObjects, then of eventObjects, by exact name and
	/// returns the first hit, or null when neither has it; inactive children are included.
	/// </summary>
	private GameObject GetObject( string value ) {
		GameObject obj = null;
		foreach ( Transform childObj in pausableObjects.transform ) {
			if ( childObj.name == value ) {
				obj = childObj.gameObject;
				break;
			}
		}
		if ( obj == null ) {
			foreach ( Transform childObj in eventObjects.transform ) {
				if ( childObj.name == value ) {
					obj = childObj.gameObject;
					break;
				}
			}
		}
		return obj;
	}

	//回転終わったら待機モーションに戻す
	private void StopRotate(){
		player.GetComponent<CharaController>().animator.SetBool("walk", false);
	}

	private void PlaySound( List<string> values ) {
		SingletonMonoBehaviour<SoundManager>.Instance.Play( values[ 1 ] );
	}

	private void SetPlaySound( List<string> values ) {
		// Plays values[2] on the object named values[1], found through GetObject.
		SingletonMonoBehaviour<SoundManager>.Instance.SetPlay( GetObject( values[ 1 ] ), values[ 2 ] );
	}

	private void StopSound( List<string> values ) {
		SingletonMonoBehaviour<SoundManager>.Instance.Stop( values[ 1 ] );
	}

	private void PlayBGM( List<string> values ) {
		SingletonMonoBehaviour<SoundManager>.Instance.Play( values[ 1 ], bool.Parse( values[ 2 ] ), bool.Parse( values[ 3 ] ), float.Parse( values[ 4 ] ) );
	}

	private void StopFadeBGM( List<string> values ) {
		SingletonMonoBehaviour<SoundManager>.Instance.Stop(values[ 1 ], true, float.Parse( values[ 2 ] ) ) ;
	}

	private void SetVolume( List<string> values ) {
		SingletonMonoBehaviour<SoundManager>.Instance.SetVolume(values[ 1 ], float.Parse( values[ 2 ] ) ) ;
	}

	/// <summary>
	/// Only the Player placement is handled: the prefab at Prefabs/Object/&lt;name&gt; in Resources
	/// is spawned under eventObjects at the player's position. Unity gives the copy a (Clone)
	/// suffix, which is the name GasCan looks up.
	/// </summary>
	private void SetItem(List<string> values) {
		string objName = values[1];

		if (values[2] == "Player") {
			GameObject prefab = (GameObject)Resources.Load("Prefabs/Object/" + objName);
			GameObject obj = UnityEngine.Object.Instantiate(prefab);

			obj.transform.SetParent(eventObjects.transform, true);
			obj.transform.position = player.transform.position;
		}
	}

	/// <summary>
	/// Activates the first eventObjects child with the given name; the loop also sees inactive
	/// children, which is what lets it reveal them.
	/// </summary>
	public void AppearObject(List<string> values) {
		foreach (Transform obj in eventObjects.transform) {
			if (obj.name == values[1]) {
				obj.gameObject.SetActive(true);
				break;
			}
		}
	}

	/// <summary>
	/// "NextLine" advances the open text; otherwise the remaining values are the lines to show,
	/// with an optional AUTO marker for auto-advance.
	/// </summary>
	public void Text(List<string> values) {
		eventText.SetActive(true);

		if (values[1] == "NextLine") {
			eventText.GetComponent<EventText>().NextLine();
		} else {
			bool isAutoNextLine = false;
			if (values[1] == "AUTO") {
				isAutoNextLine = true;
				// Removing index 0 twice drops both the tag and the marker; e.g. TEXT:, AUTO, a, b
				// leaves a, b with auto on. The stored row list itself is edited.
				values.RemoveAt(0);
			}

			values.RemoveAt(0);
			for (int i = 0; i < values.Count; i++) {
				if (values[i] == string.Empty) {
					// i-- makes the loop recheck the index that the next item moved into.
					values.RemoveAt(i--);
				}
			}

			eventText.GetComponent<EventText>().SetTextStart(values, isAutoNextLine);
		}
	}

	/// <summary>
	/// Opens the document view; the clock in Update stays paused until EventDocument deactivates
	/// itself.
	/// </summary>
	private void Document( List<string> values ) {
		eventDocument.SetActive( true );
		eventDocument.GetComponent<EventDocument>().DocumentStart( values[1] );
	}

	/// <summary>
	/// values: prompt text, then the label and scene for option A, then the same for option B.
	/// </summary>
	private void SetChoose( List<string> values ) {
		eventText.SetActive( true );

		chooseA.GetComponent<Text>().text = values[2];
		chooseAScene = values[3];

		chooseB.GetComponent<Text>().text = values[4];
		chooseBScene = values[5];

		List<string> cutSceneValues = new List<string>();
		cutSceneValues.Add( values[1] );

		// The prompt goes in as a single auto-advancing line, so the clock keeps running while it
		// shows.
		eventText.GetComponent<EventText>().SetTextStart( cutSceneValues, true );

		StartCoroutine( Choose() );
	}

	//選択肢出現を遅らせる
	private IEnumerator Choose() {
		yield return new WaitForSeconds( 1.5f );

		choose.SetActive( true );
	}

	/// <summary>
	/// Sends every pausableObjects child whose name contains zombie toward the spawned
	/// Gascan(Clone) found by GetObject.
	/// </summary>
	private void GasCan() {
		foreach ( Transform node in pausableObjects.transform ) {
			if ( node.name.IndexOf( "zombie" ) != -1 ) {
				node.GetComponent<ZombieController>().MoveToTarget( GetObject( "Gascan(Clone)" ) );
			}
		}
	}
}
