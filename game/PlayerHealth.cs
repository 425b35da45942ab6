/*
 * Keeps one player's health, draws a floating bar for it with immediate-mode GUI and blinks the
 * sprite on collisions. Start sets health to 100 and builds the bar styles. Update keeps the bar's
 * screen rectangle beside the avatar, and OnGUI draws a grey full-width box with the coloured
 * current-health box on top. AdjustCurrentHealth, which TakeDamage forwards to, changes health and
 * recolours and resizes the bar. It handles death in two stages: the first drop to zero or below
 * starts a death blink, and a later adjustment that still leaves health at or below zero destroys
 * the object.
 */
using UnityEngine;
using System.Collections;
 
public class PlayerHealth : MonoBehaviour {
     
	/// <summary>
	/// Set once the death blink starts; it decides whether the next non-positive result destroys
	/// the object.
	/// </summary>
	private bool playerDead = false;
	private bool gotHit = false;
	// Set while Blink runs, so that one hit starts one blink.
	private bool blinking = false;
	
    private float curHealth;//The actual current value of the health
    private float maxHealth;//The maximum value that the health bar can be


	// The actual size of the health bar (that's why it's Vector2 only because it has an X and Y)
    private Vector2 m_HealthBarSize = new Vector2 (Screen.width / 12, 6);
	// The constant rectangle object us inor der to manipulate the size of the green circle bar
    private Rect m_MaxHealthRect;
	// The dynamic rectangle object that we use in order to manipulate the size of the green circle bar
    private Rect m_CurHealthRect;
	//The rect that tells us the location of the health bar
    private Rect m_RelativePosRect;
	
	// percentage value of current health. used to adjust the GUIStyle
    private float m_curHealthPercent = 1.0f;

	// The GUIStyle for the full of green bar
    private GUIStyle m_fullHealthStyle = new GUIStyle ();
	// The GUIStyle for the remaining empty bar
    private GUIStyle m_emptyHealthStyle = new GUIStyle ();
     
    /**
     * sets both the maximum and the current health
     */
    public void Initialize (float health)
    {
		maxHealth = health;
		
		curHealth = health;
 
    }
	
	void OnGUI(){
		DrawHealthBar ();
	}
	
    // Use this for initialization
    void Start () {
		Initialize (100);
        InitHealthBarStyle ();
    }
     
    // Update is called once per frame
    void Update () {
        CalculateHealthBarLocation ();

		if(gotHit && !blinking) {
			StartCoroutine(Blink(1f));
		}
    }
	
	IEnumerator Blink(float waitTime) {
		blinking = true;
        float endTime = Time.time + waitTime;
        // Alternates hidden and shown every 0.1 s until waitTime passes, then forces the renderer
        // back on in case the loop ended while it was hidden.
        while (Time.time < endTime)
        {
            renderer.enabled = false;
			yield return new WaitForSeconds(0.1f);
			renderer.enabled = true;
			yield return new WaitForSeconds(0.1f);
        }
		if(!renderer.enabled) {
			renderer.enabled = true;
		}
		// gotHit is cleared only after the blink window ends.
		gotHit = false;
		blinking = false;
    }
	
	void OnCollisionEnter2D(Collision2D obj) {
		gotHit = true;
	}
 
    /// <summary>
    /// Calculates the health bar location. Basically makes the bar to be beside the character all the time.
    /// </summary>
    private void CalculateHealthBarLocation ()
    {
        Vector3 loc = Camera.main.WorldToScreenPoint (this.gameObject.transform.position);
        // The bar width is the on-screen distance of two world units to the right, plus 20 pixels.
        Vector3 rightLoc = Camera.main.WorldToScreenPoint (new Vector3(this.gameObject.transform.position.x + 2, this.gameObject.transform.position.y, this.gameObject.transform.position.z));


        m_HealthBarSize.x = (rightLoc - loc).x+20;
 
        // GUI y runs down from the top while screen points run up, hence Screen.height - loc.y.
        // The bar is then raised by its own height plus 180 pixels and shifted 10 pixels left.
        m_RelativePosRect = new Rect (loc.x - 10, Screen.height - loc.y - m_HealthBarSize.y-180, m_HealthBarSize.x, m_HealthBarSize.y);

		//moved the bar upwards 180 pixels so there is space for the device keys
    }
 
    /// <summary>
    /// Takes the damage.
    /// </summary>
    /// <param name="amount">Amount.</param>
    public void TakeDamage (float amount)
    {
        AdjustCurrentHealth(amount);
    }
 
    /// <summary>
    /// Draws the health bar.
    /// </summary>
    private void DrawHealthBar ()
    {
        // Both boxes are drawn inside this group, so their origin (0, 0) is the bar's top-left
        // corner.
        GUI.BeginGroup (m_RelativePosRect);
        GUI.Box (m_MaxHealthRect, new GUIContent (string.Empty), m_emptyHealthStyle);
        GUI.Box (m_CurHealthRect, new GUIContent (string.Empty), m_fullHealthStyle);
        GUI.EndGroup ();
    }
 
    /// <summary>
    /// Inits the health bar style attributes.
    /// </summary>
    private void InitHealthBarStyle(){
         
        //Sets the background color of the bar to "full"
        Texture2D background=new Texture2D(1,1);
        background.SetPixel(0,0,Color.green);
        background.Apply();
        m_fullHealthStyle.normal.background = background;
         
        //Sets the background color of the bar to "empty"
        Texture2D background2=new Texture2D(1,1);
        background2.SetPixel(0,0,Color.grey);
        background2.Apply();
        m_emptyHealthStyle.normal.background = background2;


        CalculateHealthBarLocation();

        // Both rectangles start at full width; only m_CurHealthRect shrinks later, in
        // AdjustCurrentHealth.
        m_MaxHealthRect = new Rect (0, 0, m_HealthBarSize.x, m_HealthBarSize.y);
        m_CurHealthRect = new Rect (0, 0, m_HealthBarSize.x, m_HealthBarSize.y);
    }
 
    /// <summary>
    /// Adjusts the current health.
    /// </summary>
    /// <param name="adjustAmount">Adjust amount.</param>
    public void AdjustCurrentHealth(float adjustAmount)
    {
        curHealth += adjustAmount;
 
        // At 5 health, a -10 hit leaves -5 and starts the dying blink. Another -5 then destroys
        // the object, while a +7 heal that lifts health to 2 does not.
        if(curHealth <= 0)
        {
			//if the player wasnt already dead, play the dying animation
			if(!playerDead) {
				PlayerDying();
			} else {
				//player already died, gameObject destroyed
				PlayerDead();
			}
		}
 
        // Healing is capped after the death check: 98 plus 7 gives 105, which is stored as 100.
        if (curHealth > maxHealth) {
            curHealth = maxHealth;
		}
 
        if(maxHealth < 1)
        {
            maxHealth = 1;
		}
 
        m_curHealthPercent = curHealth / maxHealth;
 
        //Set the style of the bar color based on the percent
        if (m_curHealthPercent <= 1 && m_curHealthPercent > 0.5)
        {
            Texture2D background=new Texture2D(1,1);
            background.SetPixel(0,0,Color.green);
            background.Apply();
            Destroy(m_fullHealthStyle.normal.background);
            m_fullHealthStyle.normal.background = background;
		}
        else if (m_curHealthPercent <= 0.5 && m_curHealthPercent > 0.25)
        {
            Texture2D background=new Texture2D(1,1);
            background.SetPixel(0,0,Color.yellow);
            background.Apply();
            Destroy(m_fullHealthStyle.normal.background);
            m_fullHealthStyle.normal.background = background;
		}
        else if (m_curHealthPercent <= 0.25 && m_curHealthPercent > 0)
        {

            Texture2D background=new Texture2D(1,1);
            background.SetPixel(0,0,Color.red);
            background.Apply();
            Destroy(m_fullHealthStyle.normal.background);
            m_fullHealthStyle.normal.background = background;
        }
 
        //Sets the new value for the health bar
        m_CurHealthRect = new Rect (0, 0, m_HealthBarSize.x * m_curHealthPercent, m_HealthBarSize.y);
    }
	
	private void PlayerDying() {
		playerDead = true;
		StartCoroutine(BlinkDead(1f));
	}
	
	IEnumerator BlinkDead(float waitTime) {
        float endTime = Time.time + waitTime;
        while (Time.time < endTime)
        {
            renderer.enabled = false;
            yield return new WaitForSeconds(0.2f);
            renderer.enabled = true;
            yield return new WaitForSeconds(0.2f);
        }
		if(!renderer.enabled) {
			renderer.enabled = true;
		}
    }
	
	private void PlayerDead() {
		 Destroy (this.gameObject);
	}
}
