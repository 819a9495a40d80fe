/*
 * Moves its GameObject to a stored local-space position with iTween, either when Play is called or
 * from Start when playOnAwake is set. Set only stores the target, time and ease type.
 */
using UnityEngine;

public class Move : MonoBehaviour {

	/// <summary>
	/// 移動位置を格納する
	/// </summary>
	public Vector3 position;

	/// <summary>
	/// 移動時間セット
	/// </summary>
	public float time;

	/// <summary>
	///	オブジェクトを生成した際に実行するか
	/// </summary>
	public bool playOnAwake = false;

	/// <summary>
	/// 移動のタイプ
	/// </summary>
	public string easeType = "linear";

	public void Set(float positionX, float positionY, float positionZ, float time, string easeType) {
		position = new Vector3(positionX, positionY, positionZ);
		this.time = time;
		this.easeType = easeType;
	}

	private void Start () {
		if (playOnAwake) {
			Play ();
		}
	}

	public void Play () {

		// islocal makes position relative to the parent. oncomplete sends an OnComplete message to
		// this GameObject, which MoveExtendsTest answers with a log line.
		iTween.MoveTo(gameObject, iTween.Hash("position", position, 
		                                      "time", time,
		                                      "islocal", true,
		                                      "easeType", easeType,
		                                      "oncomplete", "OnComplete"));
		                                      
	}
	
	private void Update () {
		
	}



}


public class MoveExtendsTest : Move {

	private void OnComplete() {
		Debug.Log("aaiu");
	}

}
