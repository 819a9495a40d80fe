/*
 * Sets the camera viewport to a centred box of the target aspect, letterboxing or pillarboxing the
 * rest of the screen.
 */
using UnityEngine;

public class AspectFixed : MonoBehaviour {
	public float m_x_aspect = 16.0f;
	public float m_y_aspect = 9.0f;

	void Awake () {
		GetComponent <Camera> ().rect = calcAspect (m_x_aspect, m_y_aspect);
	}

	public Rect calcAspect (float width, float height) {
		float target_aspect = width / height;
		float window_aspect = (float)Screen.width / Screen.height;
		float scale_height = window_aspect / target_aspect;

		Rect rect = new Rect (0f, 0f, 1f, 1f);

		// For example, 16:9 on a 4:3 screen gives scale_height = 1.333/1.778 = 0.75, so y = 0.125
		// and height = 0.75.
		if (1.0f > scale_height) {
			rect.x = 0;
			rect.y = (1.0f - scale_height) / 2.0f;
			rect.width = 1.0f;
			rect.height = scale_height;
		} else {
			float scale_width = 1.0f / scale_height;
			rect.x = (1.0f - scale_width) / 2.0f;
			rect.y = 0;
			rect.width = scale_width;
			rect.height = 1.0f;
		}

		return rect;
	}
}
