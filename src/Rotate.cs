using UnityEngine;

public class Rotate : MonoBehaviour {
    public Vector3 angles;
    public float time;
    public string easeType = "linear";

	// Use this for initialization
	void Start () {
    
    }
    /// <summary>
    /// 回転させる
    /// </summary>
    public void RotateTo()
    {
        iTween.RotateTo(gameObject, iTween.Hash("rotation", angles, "time", time, "islocal", true, "easeType", easeType));
    }
    public void RotateAdd()
    {
        iTween.RotateAdd(gameObject, iTween.Hash("amount",angles, "time", time, "islocal", true, "easeType", easeType));
    }
    // Update is called once per frame
    void Update () {
	
	}
}
