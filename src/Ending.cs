/*
 * Shows the clear time on the ending screen and offers a return to the title or a post sharing the
 * result.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class Ending : MonoBehaviour {

	public GameObject time;

	private string clearTime;

	/// <summary>
	/// Stops the game timer first, so the time that is read and shown is final.
	/// </summary>
	private void Start() {
		GameTimer.Instance.StopTimer();
		clearTime = GameTimer.Instance.GetSleepTime();

		time.GetComponent<Text>().text = "クリアタイム：" + clearTime;
	}
	
	public void GotoTitle() {
		SingletonMonoBehaviour<SoundManager>.Instance.Play( "ok" );
		SingletonMonoBehaviour<FadeManager>.Instance.LoadLevel( "Title", 2f, "000000", false );
		SingletonMonoBehaviour<SoundManager>.Instance.Stop( "Immersed" );
		SingletonMonoBehaviour<SoundManager>.Instance.Stop( "goro05f" );
	}

	public void Tweet() {
		SingletonMonoBehaviour<SoundManager>.Instance.Play( "ok" );

		var text = "脱出ゲーム「ゾンビマナー」をクリアー！\n" +
			"クリアタイム：" + clearTime + "\n" +
			"https://play.google.com/store/apps/details?id=YOUR_APP_ID";

		// The text is URL-escaped before being appended to the share address that is opened in the
		// browser.
		Application.OpenURL("http://twitter.com/intent/tweet?text=" + WWW.EscapeURL(text));
	}
}
