using UnityEngine;

public class TargetManager : MonoBehaviour {
    public GameObject[] targets;

	// Use this for initialization
	void Start () {
    
    }
	
	// Update is called once per frame
	void Update () {
    
    }
}
