/*
 * Keeps per-player state in a static array sized by GetMaxPlayers and runs a match over it. Start
 * must run before AddPlayer, StartBattle or any look-up, since it allocates the array; AddPlayer
 * marks players active and raises OnPlayerJoined. StartBattle then spawns a base and an avatar
 * only for active players, placing each in its own grid corner, and walls in the level with four
 * bounds objects. CastleBaseController reports a destroyed base through HandleBaseDestroyed, which
 * declares a winner once one base is left.
 */
using UnityEngine;

public class GameRules : MonoBehaviour {
	
	/* Constants */
	public const int INVALID_PLAYER_ID = -1;
	/*************/
	
	/* Prefabs */
	public GameObject PlayerBaseTemplate;
	public GameObject PlayerAvatarTemplate;
	public GameObject LevelBoundsTemplate;
	public GameObject GameOverTemplate;
	/// <summary>
	/// Static, so every GameRules instance and any caller share it; each Start replaces it with
	/// fresh states.
	/// </summary>
	public static PlayerState[] PlayerStates;
	/***********/
	
	/* Event Delegates */
	public delegate void OnPlayerJoinedDelegate(int inPlayerIndex);
	public OnPlayerJoinedDelegate OnPlayerJoined;
	/*******************/
	
	/* Static Functions */
	public static int GetMaxPlayers(){
		return 4;
	}
	
	/// <summary>
	/// Valid indices are 0 through 3; e.g. -1 (INVALID_PLAYER_ID) and 4 are rejected.
	/// </summary>
	public static bool IsValidPlayerIndex(int inPlayerID){
		return (inPlayerID >= 0) && (inPlayerID < GetMaxPlayers());
	}
	
	/// <summary>
	/// Any index outside 0..3 gets white.
	/// </summary>
	public static Color GetColorForPlayer(int inPlayerID){
		switch( inPlayerID ){
		case 0:
			return Color.blue;
		case 1:
			return Color.red;
		case 2:
			return Color.green;
		case 3:
			return Color.yellow;
		default:
			return Color.white;
		}
	}
	/********************/
	
	/* Look-up functions */
	public int GetPlayerIndexOfAvatar(GameObject inAvatar){
		// Linear scan over all player slots; returns INVALID_PLAYER_ID when no slot holds the
		// object.
		for( int playerNum = 0; playerNum < GetMaxPlayers(); playerNum ++ ){
			PlayerState state = GetPlayerState(playerNum);
			if( state.Avatar == inAvatar ){
				return playerNum;
			}
		}
		return INVALID_PLAYER_ID;
	}
	
	public int GetPlayerIndexOfBase(GameObject inBase){
		for( int playerNum = 0; playerNum < GetMaxPlayers(); playerNum ++ ){
			PlayerState state = GetPlayerState(playerNum);
			if( state.Base == inBase ){
				return playerNum;
			}
		}
		return INVALID_PLAYER_ID;
	}
	/*********************/
	
	/* Spawning functions */
	private GameObject SpawnBaseForPlayer(int inPlayerID){
		
		if( !IsValidPlayerIndex(inPlayerID) ){
			return null;
		}
		
		// Every base starts at 100 health and learns its player index, which CastleBaseController
		// uses to pick the winner it sets when it dies.
		GameObject playerBase = Instantiate(PlayerBaseTemplate) as GameObject;
        playerBase.GetComponent<CastleBaseController>().Initialize(100f, inPlayerID);

		// Color bases according to gameplayer
		SpriteRenderer [] spriteRenderers = playerBase.GetComponentsInChildren<SpriteRenderer>();
		foreach( SpriteRenderer sRenderer in spriteRenderers )
		{
			// Only child sprites tagged Flag take the player color; the rest of the base keeps its
			// own.
			if( sRenderer.tag == "Flag" )
			{
				sRenderer.color = GetColorForPlayer(inPlayerID);
			}
		}
		// End Color Coding
		
		LevelGrid levelGrid = FindObjectOfType(typeof(LevelGrid)) as LevelGrid;

		Vector2 bLocation = Vector2.zero;
		// A base covers a 2x2 block square inset one block from its corner; e.g. with
		// NumBlocksWide 20, player 1's base starts at x 17 and covers columns 17 and 18.
		switch( inPlayerID ){
		case 0:
			bLocation = new Vector2(1, 1);
			break;
				case 1:
			bLocation = new Vector2(levelGrid.NumBlocksWide - 3, 1);
			break;
				case 2:
			bLocation = new Vector2(1, levelGrid.NumBlocksTall - 3);
			break;
				case 3:
			bLocation = new Vector2(levelGrid.NumBlocksWide - 3, levelGrid.NumBlocksTall - 3);
			break;
				default:
			break;
		}
		
		playerBase.transform.position = bLocation;
		
		// Marks the four covered blocks as Base, which GridBlock never times out back to None.
		GridBlock groundBlock = levelGrid.GetBlockAtPosition( (int) bLocation.x, (int) bLocation.y ).GetComponent<GridBlock>();
		groundBlock.CurrentState = GridBlock.BlockState.Base;
		groundBlock = levelGrid.GetBlockAtPosition( (int) bLocation.x + 1, (int) bLocation.y ).GetComponent<GridBlock>();
		groundBlock.CurrentState = GridBlock.BlockState.Base;
		groundBlock = levelGrid.GetBlockAtPosition( (int) bLocation.x, (int) bLocation.y + 1).GetComponent<GridBlock>();
		groundBlock.CurrentState = GridBlock.BlockState.Base;
		groundBlock = levelGrid.GetBlockAtPosition( (int) bLocation.x + 1, (int) bLocation.y + 1).GetComponent<GridBlock>();
		groundBlock.CurrentState = GridBlock.BlockState.Base;
		
		return playerBase;
	}
	
	private GameObject SpawnAvatarForPlayer(int inPlayerID){

		if( !IsValidPlayerIndex(inPlayerID) ){
			return null;
		}
		
		GameObject playerAvatar = Instantiate(PlayerAvatarTemplate) as GameObject;

		LevelGrid levelGrid = FindObjectOfType(typeof(LevelGrid)) as LevelGrid;
		Vector2 aLocation = Vector2.zero;
		switch( inPlayerID ){
		case 0:
			// Avatars start at the center of the outermost corner cell, e.g. (19.5, 0.5) for
			// player 1 on a 20-wide grid.
			aLocation = new Vector2(0.5f, 0.5f);
			break;
		case 1:
			aLocation = new Vector2(levelGrid.NumBlocksWide - 0.5f, 0.5f);
			break;
		case 2:
			aLocation = new Vector2(0.5f, levelGrid.NumBlocksTall - 0.5f);
			break;
		case 3:
			aLocation = new Vector2(levelGrid.NumBlocksWide - 0.5f, levelGrid.NumBlocksTall - 0.5f);
			break;
		default:
			break;
		}
		playerAvatar.transform.position = aLocation;
		
		// Number the player's controller inputs starting at 1
		string playerNumberStr = ( inPlayerID + 1 ).ToString();
		
		Move aMove = playerAvatar.GetComponent<Move>();
		aMove.joystickXValue += playerNumberStr;
		aMove.joystickYValue += playerNumberStr;
		
		SpriteRenderer renderer = playerAvatar.GetComponent<SpriteRenderer>();
		renderer.color = GetColorForPlayer(inPlayerID);

		PlayerBlockManipulator pBlock = playerAvatar.GetComponent<PlayerBlockManipulator>();
		pBlock.ActionButtonName += playerNumberStr;
		pBlock.SelectorColor = GetColorForPlayer(inPlayerID);
		
		return playerAvatar;
	}
	/**********************/
	
	// Use this for initialization
	public void Start () {
		// Allocates and fills every slot, so GetPlayerState never returns null for a valid index.
		PlayerStates = new PlayerState[ GetMaxPlayers() ];
		for( int arrayIdx = 0; arrayIdx < GetMaxPlayers(); arrayIdx ++ ){
			PlayerStates[arrayIdx] = new PlayerState();
		}
	}
	
	/* Game Logic */
	public PlayerState GetPlayerState(int inPlayerID){
		if( !IsValidPlayerIndex(inPlayerID) ){
			return null;
		}
		
		return PlayerStates[inPlayerID];
	}
	
	public int GetReadyPlayers(){
		int numPlayers = 0;
		// Counts active slots; players need not have joined in index order.
		foreach( PlayerState state in PlayerStates ){
			if( state.IsActive ){
				numPlayers ++;
			}
		}
		return numPlayers;
	}
	
	// Adds a player to the match, and notifies anyone interested that the player has joined the match
	public void AddPlayer(int inPlayerIndex){
		if( IsValidPlayerIndex(inPlayerIndex) ){
			PlayerStates[inPlayerIndex].IsActive = true;
			
			// The delegate is only raised when something has subscribed.
			if( OnPlayerJoined != null ){
				OnPlayerJoined(inPlayerIndex);
			}
		}else{
			print ("ERROR: Invalid player index " + inPlayerIndex);
		}
	}
	
	public void StartBattle(){

		for( int playerNum = 0; playerNum < GetMaxPlayers(); playerNum ++ ){
			
			PlayerState state = PlayerStates[playerNum];
			// Slots never passed to AddPlayer get no base or avatar.
			if( !state.IsActive ){
				continue;
			}
			
			state.Base = SpawnBaseForPlayer(playerNum);
			state.Avatar = SpawnAvatarForPlayer(playerNum);
		}
		
		LevelGrid levelGrid = FindObjectOfType(typeof(LevelGrid)) as LevelGrid;

		// Make level bounds
		// Top
		GameObject boundsObject = Instantiate(LevelBoundsTemplate) as GameObject;
		boundsObject.transform.localScale = new Vector3(levelGrid.NumBlocksWide, 1, 1);
		boundsObject.transform.position = new Vector3(0, levelGrid.NumBlocksTall, boundsObject.transform.position.z);
		boundsObject.layer = 11;
		// Bottom
		boundsObject = Instantiate(LevelBoundsTemplate) as GameObject;
		boundsObject.transform.localScale = new Vector3(levelGrid.NumBlocksWide, 1, 1);
		boundsObject.transform.position = new Vector3(0, -1, boundsObject.transform.position.z);
		boundsObject.layer = 11;
		// Left
		boundsObject = Instantiate(LevelBoundsTemplate) as GameObject;
		boundsObject.transform.localScale = new Vector3(1, levelGrid.NumBlocksTall, 1);
		boundsObject.transform.position = new Vector3(-1, 0 , boundsObject.transform.position.z);
		boundsObject.layer = 11;
		// Right
		boundsObject = Instantiate(LevelBoundsTemplate) as GameObject;
		boundsObject.transform.localScale = new Vector3(1, levelGrid.NumBlocksTall, 1);
		boundsObject.transform.position = new Vector3(levelGrid.NumBlocksWide, 0, boundsObject.transform.position.z);
		boundsObject.layer = 11;
	}

	public void HandleBaseDestroyed(GameObject inBase){
		int baseOwner = GetPlayerIndexOfBase(inBase);
		PlayerState playerState = GetPlayerState(baseOwner);
		playerState.IsBaseAlive = false;
		
		// Figure out how many players we have left alive....
		int numPlayersLeft = GetMaxPlayers();
		for( int outerIdx = 0; outerIdx < GetMaxPlayers(); outerIdx ++ ){
			PlayerState statePlayerLeft = GetPlayerState(outerIdx);
			if( !statePlayerLeft.IsBaseAlive ){
				numPlayersLeft --;
			}
		}
		
		// The winner is the first slot still alive; e.g. with slots 0, 1 and 3 not alive, slot 2
		// wins and the text reads Player 3 wins!
		if( numPlayersLeft == 1 ){
			int winningPlayer = 0;
			for( int innerIdx = 0; innerIdx < GetMaxPlayers(); innerIdx ++ ){
				PlayerState statePlayerLeft = GetPlayerState(innerIdx);
				if( statePlayerLeft.IsBaseAlive ){
					winningPlayer = innerIdx;
					break;
				}
			}
			
			GameObject gameOver = Instantiate(GameOverTemplate) as GameObject;
			GUIText txt = gameOver.GetComponentInChildren<GUIText>();
			txt.text = "Player " + (winningPlayer + 1) + " wins!";
		
			LevelGrid levelGrid = FindObjectOfType(typeof(LevelGrid)) as LevelGrid;
			// Centers the game-over object on the grid; a 20 by 12 grid puts it at (10, 6).
			gameOver.transform.position = new Vector3(levelGrid.NumBlocksWide / 2.0f, levelGrid.NumBlocksTall / 2.0f, gameOver.transform.position.z);
		}
		
	}
}
