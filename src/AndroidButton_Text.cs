/*
 * Tints the UI Text on every child of this object: pressing applies the pressed color, and
 * releasing or leaving restores the normal color. Start caches the children and parses the hex
 * color fields, so the handlers rely on Start having run and on each child carrying a Text
 * component.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using System.Globalization;

public class AndroidButton_Text : MonoBehaviour, IPointerDownHandler, IPointerUpHandler, IPointerEnterHandler, IPointerExitHandler {
	private GameObject[] text;

	public string hexNormalColor;
	public string hexHighlightedColor;
	public string hexPressedColor;

	private Color normalColor;
	private Color highlightedColor;
	private Color pressedColor;

	void Start () {
		// Children are captured once here, and the handlers index this array by the live child
		// count.
		text = new GameObject[transform.childCount];
		for (int i = 0; i < transform.childCount; i++) {
			text [i] = transform.GetChild (i).gameObject;
		}

		normalColor = HexToColor (hexNormalColor);
		highlightedColor = HexToColor (hexHighlightedColor);
		pressedColor = HexToColor (hexPressedColor);
	}

	public void OnPointerEnter(PointerEventData eventData) {
	}

	public void OnPointerExit(PointerEventData eventData) {
		for (int i = 0; i < transform.childCount; i++) {
			text [i].GetComponent <UnityEngine.UI.Text>().color = normalColor;
		}
	}

	public void OnPointerDown(PointerEventData eventData) {
		for (int i = 0; i < transform.childCount; i++) {
			text [i].GetComponent <UnityEngine.UI.Text>().color = pressedColor;
		}
	}

	public void OnPointerUp(PointerEventData eventData) {
		for (int i = 0; i < transform.childCount; i++) {
			text [i].GetComponent <UnityEngine.UI.Text>().color = normalColor;
		}
	}

	/// <summary>
	/// Reads RRGGBB or RRGGBBAA hex, two digits per channel, and throws on fewer than six
	/// characters or non-hex digits; for example "ffffff40" gives (255, 255, 255, 64).
	/// </summary>
	Color HexToColor(string hex){
		byte r = byte.Parse(hex.Substring(0,2), System.Globalization.NumberStyles.HexNumber);
		byte g = byte.Parse(hex.Substring(2,2), System.Globalization.NumberStyles.HexNumber);
		byte b = byte.Parse(hex.Substring(4,2), System.Globalization.NumberStyles.HexNumber);
		byte a = byte.Parse("ff", System.Globalization.NumberStyles.HexNumber);
		if (hex.Length > 6) {
			a = byte.Parse (hex.Substring (6, 2), System.Globalization.NumberStyles.HexNumber);
		}

		return new Color32(r,g,b,a);
	}
}
