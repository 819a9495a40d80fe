/*
 * Switches this object's Image between a normal and a pressed color as the pointer goes down,
 * comes up or leaves, with both colors parsed from hex strings in Start.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using System.Globalization;

public class AndroidButton_UI : MonoBehaviour, IPointerDownHandler, IPointerUpHandler, IPointerEnterHandler, IPointerExitHandler {
	private Image image;

	/// <summary>
	/// The default normal color is white at alpha 0x40, about 25% opaque, and the pressed color is
	/// fully opaque white.
	/// </summary>
	public string hexNormalColor = "ffffff40";
	public string hexPressedColor = "ffffffff";

	private Color normalColor;
	private Color pressedColor;

	void Start () {
		image = GetComponent <Image> ();
		normalColor = HexToColor(hexNormalColor);
		pressedColor = HexToColor(hexPressedColor);
	}

	public void OnPointerEnter(PointerEventData eventData) {
	}

	public void OnPointerExit(PointerEventData eventData) {
		image.color = normalColor;
	}

	public void OnPointerDown(PointerEventData eventData) {
		image.color = pressedColor;
	}

	public void OnPointerUp(PointerEventData eventData) {
		image.color = normalColor;
	}

	/// <summary>
	/// The null check makes this do nothing if it is called before Start has fetched the Image.
	/// </summary>
	public void ResetButton (){
		if (image != null) {
			image.color = normalColor;
		}
	}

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
