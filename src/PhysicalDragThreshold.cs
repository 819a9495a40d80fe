/*
 * Sets the EventSystem's pixel drag threshold from a physical distance, so a drag begins after the
 * same number of centimetres at any screen density.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class PhysicalDragThreshold : MonoBehaviour
{
	private const float inchToCm = 2.54f;
	[SerializeField] EventSystem eventSystem;
	[SerializeField] float dragThresholdCM = 0.5f;

	void Start()
	{
		//エディタからEventSystemを設定していなければ
		//このget componentで取得
		if (eventSystem == null)
		{
			eventSystem = GetComponent<EventSystem>();
		}
		//ドラッグの反応しきい値の設定メソッド
		SetDragThreshold();
	}
	//__________インチをcm変換+ドットが反応するしきい値の設定
	private void SetDragThreshold()
	{
		// Screen.dpi is 0 when unknown, and the default threshold then stays. Example: 0.5 cm at
		// 254 dpi gives 50 pixels.
		if (eventSystem != null && Screen.dpi > 0)
		{
			//ドラッグの反応しきい値を設定
			eventSystem.pixelDragThreshold = (int)(dragThresholdCM * Screen.dpi / inchToCm);
		}
	}
}
