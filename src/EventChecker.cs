/*
 * Shows ui_check while a collider with the configured tag overlaps this trigger and hides it on
 * exit; OnTriggerStay re-shows it every physics step, even after other code hides it.
 */
using UnityEngine;

public class EventChecker : MonoBehaviour {

	public GameObject ui_check;

	public string eventObjectTag = "EventObject";

	private void OnTriggerEnter( Collider collider ) {
		if( collider.tag == eventObjectTag ) {
			ui_check.SetActive( true );
		}
	}

	private void OnTriggerStay( Collider collider ) {
		if( collider.tag == eventObjectTag ) {
			ui_check.SetActive( true );
		}
	}

	private void OnTriggerExit( Collider collider ) {
		if( collider.tag == eventObjectTag ) {
			ui_check.SetActive( false );
		}
	}
}
