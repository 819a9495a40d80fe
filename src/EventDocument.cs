/*
 * Displays a document page by page: DocumentStart loads the pages and shows the first, each click
 * shows the next, and a click after the last closes the view and deactivates this object.
 */
using UnityEngine;
using UnityEngine.UI;

public class EventDocument : MonoBehaviour {

	public GameObject documentCanvas;
	public Text uiText;

	public string[] scenarios;

	private int currentLine;

	public void DocumentStart( string documentName ) {
		uiText.text = string.Empty;

		scenarios = CutSceneUtil.GetDocumentData( documentName );

		documentCanvas.SetActive( true );
		SetNextLine();
		SingletonMonoBehaviour<SoundManager>.Instance.Play( "paper01" );
	}

	private void Update() {
		// e.g. with three pages, the start shows page 0, two clicks show pages 1 and 2, and the
		// third click closes the view.
		if ( currentLine < scenarios.Length && Input.GetMouseButtonDown(0) ) {
			SetNextLine();
		} else if ( currentLine >= scenarios.Length && Input.GetMouseButtonDown( 0 ) ) {
			documentCanvas.SetActive( false );
			uiText.text = string.Empty;

			// currentLine is reset only here, which lets the next DocumentStart begin on page 0.
			currentLine = 0;

			gameObject.SetActive( false );
		}
	}

	public void SetNextLine() {
		uiText.text = scenarios[ currentLine ];

		currentLine++;

		SingletonMonoBehaviour<SoundManager>.Instance.Play( "paper01" );
	}
}
