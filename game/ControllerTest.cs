using UnityEngine;

public class ControllerTest : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		float h = Input.GetAxis("Horizontal");
		float v = Input.GetAxis("Vertical");

		transform.Translate(Vector3.up * 8 *Time.deltaTime * v);
		transform.Translate(Vector3.right * 8 *Time.deltaTime * h);
	}
}
