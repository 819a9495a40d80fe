/*
 * Persistent overlay that draws an animated NowLoading label near the lower right while
 * isNowLoading is true. It uses IMGUI with a style set up once in Awake.
 */
using UnityEngine;
using System.Globalization;


public class NowLoading : SingletonMonoBehaviour<NowLoading> {


	public bool isNowLoading;

	public Font font;

	private float time;
	private float x, y;

	private GUIStyle guiStyle = new GUIStyle();
	private GUIStyleState styleState = new GUIStyleState();

	public void Awake () {

		if (this != Instance) {
			Destroy(this);
			return;
		}
		
		DontDestroyOnLoad(gameObject);


		SetColor("ffffff");
		
		// Sizes are fixed from the screen size at Awake. A 1080 by 1920 screen gives font size 67,
		// x about 589 and y 1600.
		guiStyle.fontSize = Screen.width / 16;

		guiStyle.font = font;

		x = Screen.width - Screen.width / 2.2f;
		y = Screen.height - Screen.height / 6;
	
	}

	public void OnGUI() {

		if (!isNowLoading) {
			return;
		}
		
		GUI.depth = 0;

		// One dot is added per second, and time wraps to 0 once it passes 4. time only advances
		// while the label is shown.
		if (time >= 3) {
			GUI.Label(new Rect(x, y, 200, 200), "NowLoading...", guiStyle);
		} else if (time >= 2) {
			GUI.Label(new Rect(x, y, 200, 200), "NowLoading..", guiStyle);
		} else if (time >= 1) {
			GUI.Label(new Rect(x, y, 200, 200), "NowLoading.", guiStyle);
		} else if (time >= 0) {
			GUI.Label(new Rect(x, y, 200, 200), "NowLoading", guiStyle);
		} 

		time += Time.deltaTime;

		if (time > 4)
			time = 0f;
	}

	public void SetColor(string textColor) {
		
		// 文字色
		styleState.textColor = HexToColor(textColor);
			
		guiStyle.normal = styleState;

	}

	/// <summary>
	/// Reads RRGGBB or RRGGBBAA hex, and alpha defaults to opaque, so "ffffff" gives white.
	/// </summary>
	private Color HexToColor(string hex)
	{
		float r = byte.Parse(hex.Substring(0,2), NumberStyles.HexNumber) / 255f;
		float g = byte.Parse(hex.Substring(2,2), NumberStyles.HexNumber) / 255f;
		float b = byte.Parse(hex.Substring(4,2), NumberStyles.HexNumber) / 255f;
		float a = byte.Parse("FF", NumberStyles.HexNumber) / 255f;
		if (hex.Length > 6) {
			a = byte.Parse(hex.Substring(6,2), NumberStyles.HexNumber) / 255f;
		}
		return new Color(r, g, b, a);
	}

}
