using UnityEngine;

public class LeftArrow : MonoBehaviour {
    private Move moveComponent;
	// Use this for initialization
	void Start () {
        
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
