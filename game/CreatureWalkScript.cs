/*
 * Drives a grid-walking creature: FixedUpdate turns DIRECTION (0 up, 1 right, 2 down, 3 left) into
 * a fixed velocity, Update rotates the sprite to match that velocity and turns the creature back
 * at the play-area edges, and trigger contacts with walls or arrow blocks change DIRECTION and
 * snap it to a cell center. Arrow blocks also start a short fling at the higher speed multiplier,
 * timed in FixedUpdate.
 */
using UnityEngine;

public class CreatureWalkScript : MonoBehaviour {

    public int DIRECTION;
	
	public ParticleSystem DestructionEffect;

    public float MOVEMENT_SPEED_MULTIPLIER = 3.0f;
    public float FLING_MOVEMENT_SPEED_MULTIPLIER = 8.0f;

	public float hitPower;
	
	private Animator anim;
	
	private Transform block;
	private ParticleSystem explosionEffect;

	private float m_flingTick = 0.0f;
	private bool m_isFlingging = false;
	
    // Use this for initialization
    void Start () {

    }
    
	// Update is called once per frame
	void Update () {
		UpdateCreatureSpriteDirection();
        CheckOutOfBounds();
    }

	/*
	 * Destroy this pest and create a puff of lightning with it
	 */
	public void DestroyWithExplosion(){

		// Spawns a one-shot effect at this position and schedules the effect's object for removal
		// after its duration, so it can finish playing after the creature itself is destroyed.
		explosionEffect = Instantiate(DestructionEffect) as ParticleSystem;
		explosionEffect.transform.position = transform.position;
		explosionEffect.loop = false;
		explosionEffect.Play();

		Destroy (explosionEffect.gameObject, explosionEffect.duration);
		Destroy(gameObject);
	}
	
	void FixedUpdate () {

		if ( m_isFlingging )
		{
			// The fling lasts until more than 0.2 s of fixed steps have passed; the tick is zeroed
			// both here and whenever a new arrow block starts a fling.
			m_flingTick += Time.fixedDeltaTime;
			if ( m_flingTick > 0.2f )
			{
				m_isFlingging = false;
				m_flingTick = 0.0f;
			}
		}
		
		UpdatePhysics();

	}
	
	// We're dealing with 90 degree movements, so direction arrows
	// point in the right direction
	private void UpdateCreatureSpriteDirection(){
		int rot = -1;

		int UP = 0;
		int LEFT = 90;
		int DOWN = 180;
		int RIGHT = 270;
		
		// If Movement on any dir...
		Vector2 moveDir = this.rigidbody2D.velocity;
		
		// A stopped creature keeps its last rotation; when |x| equals |y| the Y branch wins, so a
		// velocity of (1,1) faces UP.
		if ( Mathf.Abs(moveDir.x) > 0.0f || Mathf.Abs(moveDir.y) > 0.0f ){
			
			// X-Axis movement
			if (Mathf.Abs(moveDir.x) > Mathf.Abs(moveDir.y)){
				
				if ( moveDir.x > 0.0f ){
					// Right 
					rot = RIGHT;
				}else{
					// Left
					rot = LEFT;
				}
				
			// Y-axis movement
			}else{
				if ( moveDir.y > 0.0f ){
					// Forward
					rot = UP;
				}else{
					// Back
					rot = DOWN;
				}
			}
		}
		
		if ( rot != -1 ){
			this.transform.eulerAngles = new Vector3(transform.eulerAngles.x, transform.eulerAngles.y, rot);
		}
	}
	
	// Simple check that turns creatures back when they leave the play area
	private void CheckOutOfBounds(){

        // Checks run in order, so only the first matching edge applies per frame; e.g. a creature
        // at (-0.2, 12) is sent right, and the y edge is handled once x is back in range.
        if (transform.position.x < 0 )
        {
            DIRECTION = 1;
        }
        else if (transform.position.x > 20 )
        {
            DIRECTION = 3;
        }
        else if (transform.position.y < 0 )
        {
            DIRECTION = 0;
        }
        else if (transform.position.y > 11)
        {
            DIRECTION = 2;
        }
	}
	
	private void UpdatePhysics(){
		
		float xRot = 0.0f;
		float yRot = 0.0f;
		
		switch ( DIRECTION )
		{
            // Up
        case 0:
			yRot = 1.0f;
			break;

            // Right
        case 1:
			xRot = 1.0f;
			break;

            // Down
        case 2:
			yRot = -1.0f;
			break;

            // Left
        case 3:
			xRot = -1.0f;
			break;
		}

		if ( m_isFlingging )
		{
			rigidbody2D.velocity = new Vector2( xRot * FLING_MOVEMENT_SPEED_MULTIPLIER, yRot * FLING_MOVEMENT_SPEED_MULTIPLIER );
		}
		else
		{
			rigidbody2D.velocity = new Vector2( xRot * MOVEMENT_SPEED_MULTIPLIER, yRot * MOVEMENT_SPEED_MULTIPLIER );
		}
	}

	void OnTriggerEnter2D (Collider2D hit)
	{	
		if ( hit.gameObject.tag == "Wall" )
		{
			// Random.Range with integer bounds excludes the maximum, so this is an even choice
			// between a clockwise and a counter-clockwise turn, wrapping within 0..3.
			if ( Random.Range(0,2) == 1)
			{
				DIRECTION++;
				if ( DIRECTION == 4 )
				{
					DIRECTION = 0;
				}
			}
			else
			{
				DIRECTION--;
				if ( DIRECTION == -1 )
				{
					DIRECTION = 3;
				}
			}
		}

		// Cells are looked up from the position minus half a cell; e.g. (3.7, 5.2) rounds 3.2 and
		// 4.7 to block (3, 5).
		int blockX = Mathf.RoundToInt( transform.position.x - 0.5f);
		int blockY = Mathf.RoundToInt( transform.position.y - 0.5f);
		LevelGrid levelGrid = FindObjectOfType(typeof(LevelGrid)) as LevelGrid;
		GameObject blockObject = levelGrid.GetBlockAtPosition(blockX, blockY);
		if ( blockObject != null )
		{
			// We hit a block
			GridBlock currentBlock = blockObject.GetComponent<GridBlock>();
			switch ( currentBlock.CurrentState )
			{
			case GridBlock.BlockState.None:
				break;
				
			case GridBlock.BlockState.MoveUp:
				DIRECTION = 0;
				m_flingTick = 0.0f;
				m_isFlingging = true;
				break;
				
			case GridBlock.BlockState.MoveRight:
				DIRECTION = 1;
				m_flingTick = 0.0f;
				m_isFlingging = true;
				break;
				
			case GridBlock.BlockState.MoveDown:
				DIRECTION = 2;
				m_flingTick = 0.0f;
				m_isFlingging = true;
				break;
				
			case GridBlock.BlockState.MoveLeft:
				DIRECTION = 3;
				m_flingTick = 0.0f;
				m_isFlingging = true;
				break;
			case GridBlock.BlockState.Wall:
				// A wall block always turns clockwise, unlike the random turn for wall-tagged
				// colliders above.
				DIRECTION++;
				if ( DIRECTION == 4 )
				{
					DIRECTION = 0;
				}
				break;
			}

			// Snaps to the cell center by truncating; (3.7, 5.2) becomes (3.5, 5.5).
			transform.position = new Vector3((int)transform.position.x + 0.5f, (int)transform.position.y + 0.5f, transform.position.z);
			
		}
	}
	
	/// <summary>
	/// Depth-first search returning the first transform named name, starting with target itself, or
	/// null when none matches.
	/// </summary>
	public Transform Search(Transform target, string name) {
		if(target.name == name) return target;
		for(int i = 0 ; i < target.childCount ; i ++) {
			Transform result = Search(target.GetChild(i), name);
			if(result != null) return result;
		}
		return null;
	}
}
