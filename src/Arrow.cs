/*
 * Places a map marker at the player's x and z times 13.7 plus a (30, -160) offset, rotated by the
 * negated yaw.
 */
using UnityEngine;

public class Arrow : MonoBehaviour {
	public GameObject player;

	public void SetArrow () {
		transform.eulerAngles = new Vector3 (0f, 0f, player.transform.eulerAngles.y * -1f);
		float x = 30f + player.transform.position.x * 13.7f;
		float y = -160f + player.transform.position.z * 13.7f;
		transform.localPosition = new Vector3 (x, y, 0f);
	}
}
