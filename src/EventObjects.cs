/*
 * Keeps event object positions across scene loads, keyed by the active scene name joined to the
 * object name. SaveObjectPosition records children with isPositionSave; Start puts matching
 * children back, then shows or hides them by their confirmFlag.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class EventObjects : MonoBehaviour {

	void Start () {
		// Keys are copied to a list first, and each child takes the first matching key.
		List<string> keys = new List<string>( ObjectPositionManager.Instance.eventObjects.Keys );
		string sceneName;

		Scene sceneData = SceneManager.GetActiveScene();
		sceneName = sceneData.name;

		foreach( Transform obj in this.gameObject.transform ) {
			if( obj.gameObject.GetComponent<OnEvent>() != null ) {
				foreach( string key in keys ) {
					// e.g. scene Hall and child Box match the key HallBox.
					if( sceneName + obj.name == key ) {
						float x = ObjectPositionManager.Instance.eventObjects[ key ].positionX;
						float y = ObjectPositionManager.Instance.eventObjects[ key ].positionY;
						float z = ObjectPositionManager.Instance.eventObjects[ key ].positionZ;

						obj.position = new Vector3( x, y, z );

						float eX = ObjectPositionManager.Instance.eventObjects[ key ].angleX;
						float eY = ObjectPositionManager.Instance.eventObjects[ key ].angleY;
						float eZ = ObjectPositionManager.Instance.eventObjects[ key ].angleZ;

						obj.eulerAngles = new Vector3( eX, eY, eZ );


						break;
					}
				}
				// A confirmFlag value of -1 hides the object and -2 shows it; other values leave
				// its active state as it is in the scene. This runs whether or not a position was
				// restored.
				if( obj.gameObject.GetComponent<OnEvent>().confirmFlag != string.Empty && FlagManager.Instance.flags[obj.gameObject.GetComponent<OnEvent>().confirmFlag] == -1 ) {
					obj.gameObject.SetActive( false );
				} else if (obj.gameObject.GetComponent<OnEvent>().confirmFlag != string.Empty && FlagManager.Instance.flags[obj.gameObject.GetComponent<OnEvent>().confirmFlag] == -2) {
					obj.gameObject.SetActive(true);
				}
			}
		}
	}

	public void SaveObjectPosition() {
		string sceneName;

		Scene sceneData = SceneManager.GetActiveScene();
		sceneName = sceneData.name;

		foreach (Transform obj in this.gameObject.transform) {
			if (obj.gameObject.GetComponent<OnEvent>() != null) {
				// Only children with OnEvent and isPositionSave are stored; CutScene's
				// PositionSave action sets that flag.
				if ( obj.gameObject.GetComponent<OnEvent>().isPositionSave ) {
					Position_Angle objectPosition = new Position_Angle();

					objectPosition.positionX = obj.position.x;
					objectPosition.positionY = obj.position.y;
					objectPosition.positionZ = obj.position.z;

					objectPosition.angleX = obj.eulerAngles.x;
					objectPosition.angleY = obj.eulerAngles.y;
					objectPosition.angleZ = obj.eulerAngles.z;

					ObjectPositionManager.Instance.SetEventObject( sceneName + obj.name, objectPosition );
				}
			}
		}
	}
}
