/*
 * Turns touch input into four-way movement. Update reads touchInputX and touchInputY, which the
 * on-screen arrow scripts set, then picks a direction code and sets the running animation.
 * FixedUpdate turns that code into a rigidbody velocity.
 */
using UnityEngine;

public class Move : MonoBehaviour {
    public float MOVEMENT_SPEED_MULTIPLIER = 5f;
    public int DIRECTION;
	public Vector2 speed = new Vector2(1, 5);
	public string joystickXValue;
	public string joystickYValue;
	private Animator animator;
	
	public float touchInputX;
    public float touchInputY;

	// Use this for initialization
	void Start () {
		animator =  GetComponent<Animator>();
	}
	
	// Update is called once per frame
	void Update () {
		
		float x = touchInputX;
		float y = touchInputY;
		
		// When both axes are within 0.3 of zero the input counts as released, and code -1 stops
		// the avatar.
		if(Mathf.Abs(x) > 0.3f || Mathf.Abs(y) > 0.3f) {
			
			//the mtan sprite is flipped horizontally only
			if(x > 0f) {
				transform.localScale = new Vector3(1, 1, 1);
			} else if(x < 0f) {
				transform.localScale = new Vector3(-1, 1, 1);
			}
			
			
			
			animator.SetBool("isRunning", true);
			// The stronger axis wins and ties go to vertical: x = 0.5, y = 0.8 gives 0 (up).
			if(Mathf.Abs(x) > Mathf.Abs(y)) {
				if(x > 0) {
					DIRECTION = 1; //right pressed
				} else {
					DIRECTION = 3; //left pressed
				}
			} else {
				if(y > 0) {
					DIRECTION = 0;  //up
				} else {
					DIRECTION = 2; //down
				}
			}
		} else {
			animator.SetBool("isRunning", false);
			DIRECTION = -1;
		}
	}
	
	
	void FixedUpdate() {
		float x = 0;
		float y = 0;
		
		switch(DIRECTION) {
			case 0: //up
			y = 1;
			break;
			
			case 1: //right
			x = 1;
			break;
			
			case 2: //down
			y = -1;
			break;
			
			case 3: //left
			x = -1;
			break;
			
			default:
			break;
		}
		
		// Code -1 or any unknown code gives zero velocity; otherwise the avatar moves
		// MOVEMENT_SPEED_MULTIPLIER units per second along one axis.
		rigidbody2D.velocity = new Vector2(x*MOVEMENT_SPEED_MULTIPLIER,y*MOVEMENT_SPEED_MULTIPLIER);
	}
}
