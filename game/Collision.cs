/*
 * Counts collisions whose other object has a child named "Eye", reveals that child's renderer, and
 * deactivates the collided object once this component's own count reaches 100.
 */
using UnityEngine;

public class Collision : MonoBehaviour {
	public int hitNumber;

	void OnCollisionEnter2D(Collision2D collision){
		Transform[] children_t = collision.collider.gameObject.GetComponentsInChildren<Transform>();
		foreach (Transform c_t in children_t){
			GameObject child = c_t.gameObject;
			if (child.name == "Eye"){
				child.renderer.enabled = true;
				hitNumber ++;
				print(hitNumber);
				if (hitNumber == 100){
					collision.collider.gameObject.SetActive(false);
				}
				break;
			}
		}
	}

}
