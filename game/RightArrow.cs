/*
 * Declares a private Move reference and empty Start and Update, adding no behaviour.
 */
using UnityEngine;

public class RightArrow : MonoBehaviour {
	
	
	private Move moveComponent;
	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
