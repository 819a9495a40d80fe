using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;

public class EventText : MonoBehaviour {

	public Text uiText;

	public bool isAutoNextLine;

	// Seconds each line stays up when the text advances by itself.
	public float autoNextLineTime = 2f;

	public List<string> scenarios = new List<string>();

	private int currentLine;

	public void SetTextStart( List<string> lines, bool isAutoNextLine ) {
		scenarios = new List<string>( lines );
		this.isAutoNextLine = isAutoNextLine;
		currentLine = 0;

		StopAllCoroutines();
		NextLine();
	}

	private void Update() {
		if ( !isAutoNextLine && Input.GetMouseButtonDown( 0 ) ) {
			NextLine();
		}
	}

	/// <summary>
	/// Shows the next line. After the last one the text object hides itself.
	/// </summary>
	public void NextLine() {
		StopAllCoroutines();

		if ( currentLine >= scenarios.Count ) {
			uiText.text = string.Empty;
			currentLine = 0;

			gameObject.SetActive( false );
			return;
		}

		uiText.text = scenarios[ currentLine ];
		currentLine++;

		if ( isAutoNextLine ) {
			StartCoroutine( AutoNextLine() );
		}
	}

	private IEnumerator AutoNextLine() {
		yield return new WaitForSeconds( autoNextLineTime );

		NextLine();
	}
}
