using UnityEngine;

public class DownArrow : MonoBehaviour {
    private Move moveComponent;
	// Use this for initialization
	void Start () {
       
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
