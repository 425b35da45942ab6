/*
 * Moves the object each frame straight from two named input axes and fires Animator triggers for
 * facing. AnimIdleIn and AnimIdleOut toggle the idle flag, and facing is re-evaluated only while
 * idle or in the frame after leaving idle.
 */
using UnityEngine;

public class SimpleMovement : MonoBehaviour {

	public bool inIdle = false; // are we in the idle state?
	public bool recalc = false;
	public float speed = 150.0f;
	public string joystickXValue;
	public string joystickYValue;
	public int headID = 5;
	public Sprite[] heads;

	// controls animations between states
	public void AnimIdleIn () {
		inIdle = true;
	}

	public void AnimIdleOut () {
		inIdle = false;
		recalc = true;
	}

	// Use this for initialization
	void Start () {
		
	}

	// Update is called once per frame
	void Update () {
		float x = Input.GetAxis(joystickXValue);
		float y = Input.GetAxis(joystickYValue);
		Animator anim = gameObject.GetComponent<Animator>();
		Rigidbody2D body = gameObject.GetComponent<Rigidbody2D>();
		// Each frame moves speed times the axis value, not scaled by frame time.
		body.transform.Translate(Vector3.right * x * speed);
		body.transform.Translate(Vector3.up * y * speed);
		
		// recalc the direction only when out of the idle state
		if (inIdle || recalc) {
			recalc = false;
			// determine which key is down
			if (x > 0.1 && Mathf.Abs(x) > Mathf.Abs(y)) {
				anim.SetTrigger ("Right");
			}
			else if (x < -0.1 && Mathf.Abs(x) > Mathf.Abs(y)) {
				anim.SetTrigger ("Left");
			}
			else if (y > 0.15) {
				anim.SetTrigger ("Back");
			}
			else if (y < -0.15) {
				anim.SetTrigger ("Front");
			}
			
		}
		if (Mathf.Abs(x) < 0.1 && Mathf.Abs(y) < 0.1 && !inIdle)
		{
			anim.SetTrigger ("ToIdle");
		}
	}
}
