/*
 * Every frame, when PlayerIndex is 0 or 3, shows the player's character, hides its join prompt and
 * registers the index with the GameRules found in Start.
 */
using UnityEngine;

public class PlayerJoin : MonoBehaviour {
	public string JoinButtonName = string.Empty;
	
	public GameObject PlayerToon;
	public GameObject JoinText;
	
	public int PlayerIndex = 0;
	
	//needed to use GameRules.AddPlayer
	public GameRules GameRules;
	
	TitleScreenLogic TitleScreen;
	
	void Start() {
		GameRules = FindObjectOfType<GameRules>();
	}

	// Update is called once per frame
	void Update () {
		if(PlayerIndex == 0 || PlayerIndex == 3) {
			PlayerToon.SetActive(true);
			JoinText.SetActive(false);
			GameRules.AddPlayer(PlayerIndex);
		}
	}
}
