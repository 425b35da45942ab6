using UnityEngine;

public class CastleBaseController : MonoBehaviour {
	
	private int m_playerNum;
	private float curHealth;
	private float maxHealth;
	
	private Vector2 m_HealthBarSize = new Vector2(Screen.width/12, 6); //a twelfth of screen width x 6 y
	
	private float m_curHealthPercent = 1.0f;
	
	private Rect m_MaxHealthRect;
	private Rect m_CurHealthRect;
	private Rect m_RelativePosRect;
	
	private GUIStyle m_fullHealthStyle = new GUIStyle();
	private GUIStyle m_emptyHealthStyle = new GUIStyle();
	
	public AudioClip goodBye;
	
	// Initialize the Castle with a specific amount of health for the player and then set that player number, also set the current health
	public void Initialize(float health, int playerNum)
	{
		maxHealth = health;
		curHealth = health;
		m_playerNum = playerNum;
	}
	
	void OnGUI()
	{
		DrawHealthBar();
	}

	// Use this for initialization
	void Start () {
		InitHealthBarStyle();
	}
	
	// Update is called once per frame
	void Update () {
		CalculateHealthBarLocation();
	}
	
	// Move the health bar relative to the castle
	void CalculateHealthBarLocation()
	{	
		
		Vector3 topLeft 	= Camera.main.WorldToScreenPoint (collider2D.transform.position);
		Vector3 topRight 	= Camera.main.WorldToScreenPoint (new Vector3(collider2D.transform.position.x + 2, collider2D.transform.position.y, collider2D.transform.position.z));
		
		m_HealthBarSize.x = (topRight - topLeft).x + 20;
		
		m_RelativePosRect = new Rect(	topLeft.x - 10,
										(Screen.height - topLeft.y) - m_HealthBarSize.y, 
										m_HealthBarSize.x, m_HealthBarSize.y);
	}
	

	void OnTriggerEnter2D (Collider2D hit){
		
		if (hit.gameObject.tag == "Creature")
		{
			hit.gameObject.GetComponent<CreatureWalkScript>().DestroyWithExplosion();
			AdjustCurrentHealth(hit.gameObject.GetComponent<CreatureWalkScript>().hitPower);
		}
	}
	
	// Draw the health bar
	void DrawHealthBar()
	{			
		// Begin First Box
		GUI.BeginGroup(m_RelativePosRect);
		
		GUI.Box(m_MaxHealthRect, new GUIContent(string.Empty), m_emptyHealthStyle);
		GUI.Box(m_CurHealthRect, new GUIContent(string.Empty), m_fullHealthStyle);
		
		
		GUI.EndGroup();
	}
	
	// Initialize the style of the health bar
	void InitHealthBarStyle()
	{		
		Texture2D fullHealth = new Texture2D(1,1);
		fullHealth.SetPixel(0,0,Color.green);
		fullHealth.Apply();
		
		m_fullHealthStyle.normal.background = fullHealth;
		
		Texture2D emptyHealth = new Texture2D(1,1);
		emptyHealth.SetPixel(0,0,Color.grey);
		emptyHealth.Apply();
		
		m_emptyHealthStyle.normal.background = emptyHealth;
		
		CalculateHealthBarLocation();
		
		m_MaxHealthRect = new Rect(0, 0, m_HealthBarSize.x, m_HealthBarSize.y);
		m_CurHealthRect = new Rect(0, 0, m_HealthBarSize.x, m_HealthBarSize.y);
	}

	// Adjust the amount of health the player has, use this to apply damage or health
	// Also moves the health bar based on how much health this player has
	public void AdjustCurrentHealth(float adjustAmount)
	{
		
		curHealth += adjustAmount;
		
		if ( curHealth <= 0 )
		{
			AudioSource.PlayClipAtPoint(goodBye, Camera.main.transform.position);

			Destroy(gameObject);
			GameRules GR = FindObjectOfType(typeof(GameRules)) as GameRules;
			GR.HandleBaseDestroyed(this.gameObject);
			if(m_playerNum == 0){
				LevelGrid.winningPlayer = 2;
			}else{
				LevelGrid.winningPlayer = 1;
			}
		}
		
		if ( curHealth > maxHealth )
		{
			curHealth = maxHealth;
		}
		
		
		if ( maxHealth < 1 )
		{
			maxHealth = 1;
		}
		
		m_curHealthPercent = curHealth/maxHealth;
		
		if( m_curHealthPercent <= 1.0f && m_curHealthPercent > 0.5f)
		{			
			Texture2D fullHealth = new Texture2D(1,1);
			fullHealth.SetPixel(0,0,Color.green);
			fullHealth.Apply();

			Destroy(m_fullHealthStyle.normal.background);
			m_fullHealthStyle.normal.background = fullHealth;
		}else if( m_curHealthPercent <= 0.5f && m_curHealthPercent > 0.25f)
		{
			Texture2D halfPercent = new Texture2D(1,1);
			halfPercent.SetPixel(0,0,Color.yellow);
			halfPercent.Apply();

			Destroy(m_fullHealthStyle.normal.background);
			m_fullHealthStyle.normal.background = halfPercent;
		}else if (m_curHealthPercent <= 0.25f && m_curHealthPercent > 0.0f)
		{
			Texture2D quartPercent = new Texture2D(1,1);
			quartPercent.SetPixel(0,0,Color.red);
			quartPercent.Apply();
			
			Destroy(m_fullHealthStyle.normal.background);
			m_fullHealthStyle.normal.background = quartPercent;
		}
		m_CurHealthRect = new Rect(	0, 
									0, 
									m_HealthBarSize.x * m_curHealthPercent, m_HealthBarSize.y);
	}
}
