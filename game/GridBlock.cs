/*
 * Holds one grid cell's state and shows the sprite for it: the CurrentState setter picks the
 * sprite and, for arrow states, restarts the expiry timer, while Update pushes that sprite to the
 * renderer each frame and returns expired arrows to None. Setting the state takes visible effect
 * only on the next Update.
 */
using UnityEngine;

[RequireComponent (typeof (SpriteRenderer))]
public class GridBlock : MonoBehaviour {
	
	public enum BlockState {
		None,
		MoveLeft,
		MoveRight,
		MoveUp,
		MoveDown,
		Wall,
		Base
	};
	
	public Sprite DefaultSprite;
	public Sprite UpSprite;
	public Sprite DownSprite;
	public Sprite RightSprite;
	public Sprite LeftSprite;
	public Sprite WallSprite;
	public Sprite BaseGroundSprite;
	
	public float ARROW_TIMER = 24.0f;
	
	private Sprite currentSprite;
	private SpriteRenderer spriteRenderer;
	private float m_timer = 0.0f;
	
	private BlockState currentState;
	
	public BlockState CurrentState
	{
		get 
		{
			return currentState;
		}
		set
		{
			currentState = value;
			
			switch( value )
			{
			case BlockState.MoveLeft:
				currentSprite = LeftSprite;
				m_timer = 0.0f;
				break;
			case BlockState.MoveRight:
				currentSprite = RightSprite;
				m_timer = 0.0f;
				break;
			case BlockState.MoveUp:
				currentSprite = UpSprite;
				m_timer = 0.0f;
				break;
			case BlockState.MoveDown:
				currentSprite = DownSprite;
				m_timer = 0.0f;
				break;
			case BlockState.Wall:
				currentSprite = WallSprite;
				break;
			case BlockState.Base:
				currentSprite = BaseGroundSprite;
				break;
			default:
				currentSprite = DefaultSprite;
				break;
			}
		}
	}
	
	// Use this for initialization
	public void Start () {
		spriteRenderer = GetComponent<SpriteRenderer>();
	}
	
	// Update is called once per frame
	public void Update () {
		// Walls skip the timer entirely, so they never expire.
		if ( currentState == BlockState.Wall )
		{
			spriteRenderer.sprite = currentSprite;
			return;
		}
		
		m_timer += Time.deltaTime;
		// After ARROW_TIMER seconds (24 by default) any non-Base state, arrows included, is reset
		// to None through the setter, which also swaps in the default sprite.
		if ( m_timer > ARROW_TIMER && currentState != BlockState.Base)
		{
			CurrentState = BlockState.None;
			m_timer = 0.0f;
		}
		
		spriteRenderer.sprite = currentSprite;
	}
}
