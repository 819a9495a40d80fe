/*
 * Plays the confirm sound, then fades to black over two seconds into the title scene.
 */
using UnityEngine;

public class GameOver : MonoBehaviour {
	public void GotoTitle()
	{
		SoundManager.Instance.Play("ok");
		FadeManager.Instance.LoadLevel("Title", 2.0f, "000000", false);
	}
}
