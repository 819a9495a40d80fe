/*
 * Resets every AndroidButton_UI found exactly two levels below this object, that is, among each
 * child's children.
 */
using UnityEngine;

public class UIController : MonoBehaviour {

	public void ResetButtons()
	{
		foreach (Transform list in transform)
		{
			foreach(Transform button in list)
			{
				if (button.GetComponent<AndroidButton_UI>() != null)
				{
					button.GetComponent<AndroidButton_UI>().ResetButton();
				}
			}
		}
	}
}
