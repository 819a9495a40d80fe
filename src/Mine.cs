/*
 * Turns a mine into a one-shot blast. Start finds the Attack, Bom and Mine children by name, and
 * the first Enemy-tagged trigger contact hides the model, shows the attack and blast, and plays a
 * sound.
 */
using UnityEngine;

public class Mine : MonoBehaviour {

	private GameObject attack;
	private GameObject bom;
	private GameObject mine;

	private bool isBom = false;

	private float time = 0f;
	private float damageTime = 0.25f;
	private float bomTime = 1.5f;

	private string soundName = "bom17c";

	void Start () {
		foreach (Transform child in transform) {

			if (child.gameObject.name == "Attack")
				attack = child.gameObject;
				

			if (child.gameObject.name == "Bom")
				bom = child.gameObject;


			if (child.gameObject.name == "Mine")
				mine = child.gameObject;

		}
	}

	/// <summary>
	/// After detonation the attack object stays on for 0.25 s, and the whole mine is deactivated at
	/// 1.5 s.
	/// </summary>
	void Update () {
		if (isBom) {

			time += Time.deltaTime;
			if (time >= damageTime) {
				attack.SetActive(false);
			}

			if (time >= bomTime) {
				gameObject.SetActive(false);
			}
		}
	}

	void OnTriggerEnter(Collider collider) {

		if (collider.tag == "Enemy" && !isBom) {

			mine.SetActive(false);

			attack.SetActive(true);
			bom.SetActive(true);

			SingletonMonoBehaviour<SoundManager>.Instance.SetPlay(gameObject, soundName);


			isBom = true;

		}
	}

}
