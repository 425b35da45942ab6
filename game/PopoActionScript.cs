/*
 * Drives a character from the standard input axes. It turns to face the stick direction and moves
 * at MOVEMENT_SPEED_MULTIPLIER units per second. On "Fire1" it shows a child named "Tongue" for
 * HIT_ACTIVE_TIME seconds, with more than HIT_RESET_TIME seconds between shows.
 */
using UnityEngine;

public class PopoActionScript : MonoBehaviour {
	
	public float HIT_RESET_TIME = 1f;
	public float HIT_ACTIVE_TIME = .5f;
	Animator anim;
	bool isHitting = false;

    public float MOVEMENT_SPEED_MULTIPLIER = 3f;
	
	Transform m_tongueTransform;
	
	float hit_reset_time_ticker = 0f;
	float hit_active_time_ticker = 0f;
	
	// Use this for initialization
	void Start () {
		m_tongueTransform = Search(transform,"Tongue");
		m_tongueTransform.gameObject.SetActive(false);
	}
	
	// Update is called once per frame
	void Update () {
		UpdateTongue();
		UpdatePopoDirection();
	}
	
	void FixedUpdate() {
		UpdatePhysics();
	}
	
	//deal the tongue update
	void UpdateTongue() {
		// The cooldown timer also runs while the tongue is out and is zeroed on each press, so the
		// wait counts from the start of the previous hit.
		hit_reset_time_ticker += Time.deltaTime;

		if(!isHitting && Input.GetButtonDown("Fire1") && hit_reset_time_ticker > HIT_RESET_TIME) {
			hit_reset_time_ticker = 0f;
			m_tongueTransform.gameObject.SetActive(true);
			isHitting = true;
		}
		
		if(isHitting) {
			hit_active_time_ticker += Time.deltaTime;
			if(hit_active_time_ticker > HIT_ACTIVE_TIME) {
				hit_active_time_ticker = 0f;
				m_tongueTransform.gameObject.SetActive(false);
				isHitting = false;
			}
		}
	}
	
	void UpdatePopoDirection() {
		float x = Input.GetAxis("Horizontal");
		float y = Input.GetAxis("Vertical");
		if( Mathf.Abs(x) > 0 || Mathf.Abs(y) > 0) {
			// The z rotation is minus the angle from up: input (1, 0) gives atan2(1, 0) = 90°, so
			// z = -90.
			transform.eulerAngles = new Vector3(transform.eulerAngles.x,transform.eulerAngles.y, -Mathf.Atan2(x,y)*Mathf.Rad2Deg);
		}
	}
	
	void UpdatePhysics() {
		float x = Input.GetAxis("Horizontal");
		float y = Input.GetAxis("Vertical");
		rigidbody2D.velocity = new Vector2(x * MOVEMENT_SPEED_MULTIPLIER,y * MOVEMENT_SPEED_MULTIPLIER);
	}
	
	/// <summary>
	/// Depth-first search of the transform tree that checks the target itself first; it returns
	/// null if no node has the name.
	/// </summary>
	public Transform Search(Transform target, string name) {
        
        if (target.name == name)
            return target;
 
        for (int i = 0; i < target.childCount; ++i) {
            var result = Search(target.GetChild(i), name);
            if (result != null)
                return result;
        }

        return null;
    }
}
