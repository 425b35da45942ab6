/*
 * Acts as an on-screen up arrow. While the pointer is over it, it sets touchInputY to 1 on the
 * Move of the avatar whose player matches this object's tag, and sets it back to 0 on exit,
 * looking the Move up again at each event.
 */
using UnityEngine;

public class Player1UpArrow : MonoBehaviour {
	
	
	private Move moveComponent;
	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	
	void OnMouseEnter() {
		if(tag == "Player0") {
			moveComponent = GameRules.PlayerStates[0].Avatar.GetComponent<Move>();
		} else if(tag == "Player1") {
		  	moveComponent = GameRules.PlayerStates[3].Avatar.GetComponent<Move>();
		}
		
		moveComponent.touchInputY = 1f;
	}
	 
	void OnMouseExit() {

		if(tag == "Player0") {
			moveComponent = GameRules.PlayerStates[0].Avatar.GetComponent<Move>();
		} else if(tag == "Player1") {
			moveComponent = GameRules.PlayerStates[3].Avatar.GetComponent<Move>();
		} 
		
		moveComponent.touchInputY = 0f;
	}
}
