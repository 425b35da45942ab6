/*
 * Turns the linked creature when this sensor collides with a wall-tagged object: an even random
 * choice of clockwise or counter-clockwise, wrapping within 0..3, then snaps the creature to its
 * cell center.
 */
using UnityEngine;

public class CreatureWallSensor : MonoBehaviour {

	public CreatureWalkScript CreatureObject;

	void OnCollisionEnter2D(Collision2D coll){
	    if (coll.gameObject.tag == "Wall")
	    {
			if ( Random.Range(0,2) == 1)
			{
				CreatureObject.DIRECTION ++;
				if ( CreatureObject.DIRECTION == 4 )
				{
					CreatureObject.DIRECTION = 0;
				}
			}
			else
			{
				CreatureObject.DIRECTION --;
				if ( CreatureObject.DIRECTION == -1 )
				{
					CreatureObject.DIRECTION = 3;
				}
			}
            
			CreatureObject.transform.position = new Vector3((int)CreatureObject.transform.position.x + 0.5f, (int)CreatureObject.transform.position.y + 0.5f, CreatureObject.transform.position.z);
	    }
	}
	
}
