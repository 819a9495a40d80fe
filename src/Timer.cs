using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Shows elapsed play seconds, unformatted, in the Text on this object.
/// </summary>
public class Timer : MonoBehaviour {

	float time = 0;
	
	void Start () {

	}
	
	// Update is called once per frame
	void Update () {
		// Counts from when this component starts updating and never resets.
		time += Time.deltaTime;
		gameObject.GetComponent<Text>().text = time.ToString();
	}
}
