/*
 * Runs the join countdown. When GameRules reports a join and at least two players are ready, the
 * timer object appears and TimeUntilGameStart counts down. Below zero, the GameRules object is
 * kept alive through the scene change and LevelToLoad is loaded.
 */
using UnityEngine;

public class TitleScreenLogic : MonoBehaviour {

	public GameObject JoinTimer;
	public GUIText JoinTimerValueText;
	
	public float TimeUntilGameStart = 30f;
	public string LevelToLoad = string.Empty;
	
	public GameRules GameRules;
	public bool TimerStarted = false;
	
	private GUIText JoinTimerText;
	
	// Use this for initialization
	void Start () {
		GameRules.OnPlayerJoined += HandleOnPlayerJoined;
	}

	// Update is called once per frame
	void Update () {
		if(TimerStarted) {
			TimeUntilGameStart -= Time.deltaTime;
		
			if (TimeUntilGameStart < 0f) {
				TimeUntilGameStart = 0f;
				DontDestroyOnLoad(GameRules);
				Application.LoadLevel(LevelToLoad);
			}
			// The display truncates, e.g. 2.7 seconds shows "2".
			JoinTimerValueText.text = ((int)TimeUntilGameStart).ToString();
		}
		
	}
	
	private void HandleOnPlayerJoined(int inPlayerID) {
		// Once the timer object is showing, later joins change nothing.
		if (JoinTimer.activeInHierarchy == false) {
			if (GameRules.GetReadyPlayers() >= 2) {
				JoinTimer.SetActive(true);
				TimerStarted = true;
			}
		}
	}
}
