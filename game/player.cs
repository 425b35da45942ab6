using UnityEngine;
using System.Collections;

public class player : MonoBehaviour {

	// Flags
	bool gotHit;
	bool blinking;//set while Blink runs, so that one hit starts one blink

	// Use this for initialization
	void Start () {
		//make sure the charactor is planted to the floor
		transform.position = new Vector3(transform.position.x, transform.position.y, 0);
	}

	// Update is called once per frame
	void Update () {
		if (gotHit == true && blinking == false)//if the charactor has been hit, make it blink.
		{
			StartCoroutine(Blink(1.0f));
		}
	}
	IEnumerator Blink(float waitTime){
		blinking = true;
		float endTime = Time.time + waitTime;
		while (Time.time < endTime) {
			renderer.enabled = false;
			yield return new WaitForSeconds(.1f);
			renderer.enabled = true;
			yield return new WaitForSeconds(.1f);
		}
		if (renderer.enabled == false) {
			renderer.enabled = true;}
		gotHit = false;
		blinking = false;
	}
	void OnCollisionEnter2D(Collision2D obj){
		gotHit = true;
	}
}
