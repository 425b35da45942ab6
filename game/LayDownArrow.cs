using UnityEngine;

public class LayDownArrow : MonoBehaviour {
	PlayerBlockManipulator blockManipulator;
	    
	// Use this for initialization
	void Start () {
        
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
