/*
 * Holds the damage and hit sound that the player reads from a touching collider.
 */
using UnityEngine;

public class Attack : MonoBehaviour {
	public float damagePoint = 1f;
	public string damageSound = "bosu26a";
}
