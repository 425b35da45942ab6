/*
 * Builds the playfield as a grid of block objects, centres the camera on it, starts the battle
 * through GameRules and runs an endless coroutine that spawns creatures at the arena edges. Other
 * scripts read blocks through GetBlockAtPosition, which returns null outside the grid. The static
 * winningPlayer drives the winner banner in OnGUI and outlives a scene reload, so the replay
 * button resets it before loading the level again.
 */
using UnityEngine;
using System.Collections;
using System;

public class LevelGrid : MonoBehaviour {

	public GameObject GridBlockTemplate;
	public Camera MainCamera;
 	public int NumBlocksWide = 20;
    public int NumBlocksTall = 12;
	
	public GameRules GameRules;
	/// <summary>
	/// Indexed [x, y]; each block sits at world position (x, y), so grid coordinates and world
	/// units match one to one.
	/// </summary>
	public GameObject[,] levelGrid;
	
	public float DEFAULTHITDAMAGE = -99f;
	public float POWERHITDAMAGE = -99f;
	
	public GameObject CreaturePrefab;
	private int counter = 0;
	
	//containg a list of grid indexes that designate wall placements
	private int[] wallIndexes = new int[] {};
	
	/// <summary>
	/// -1 means no winner; any other value shows the banner.
	/// </summary>
	public static int winningPlayer = -1;
	
	private void Start() {
		
		
		levelGrid = new GameObject[NumBlocksWide, NumBlocksTall];
		
		for (int x = 0; x < NumBlocksWide; x++) {
			for (int y = 0; y < NumBlocksTall; y++) {
				CreateBlockAtPosition(x, y);
			}
		}
		
		// Centres the camera on the grid while keeping its own z: with 20 by 12 blocks it moves to
		// (10, 6).
		MainCamera.transform.position = new Vector3(NumBlocksWide / 2f, NumBlocksTall / 2f, MainCamera.transform.position.z);
		
		GameRules = FindObjectOfType<GameRules>();
		
		if (GameRules != null) {
			GameRules.StartBattle();
		}
		
		//creature spawn
		StartCoroutine(SpawnCreatures());
		
	}
	
	private void Update() {
		
	}
	
	private void OnGUI() {
	    if(winningPlayer != -1) {
			
			GUIStyle style = new GUIStyle();
		    style.fontSize = 40;
		    style.fontStyle = FontStyle.Italic;
		    style.normal.textColor = Color.yellow;
		    GUI.Label(new Rect(Screen.width/2, Screen.height/2, Screen.width, Screen.height), "Player "+winningPlayer+"Wins!", style);
		   
		    if (GUI.Button(new Rect(Screen.width/2 +50, Screen.height/2+50, 230, 50), "Click to play again!"))
			{
				// Cleared first because the field is static and would otherwise show the banner
				// again in the reloaded scene.
				winningPlayer = -1;
				Application.LoadLevel("Battlefield");
			}
		}
	}
	
	//add gameobject creature
	IEnumerator SpawnCreatures() {
		while(true) {
            GameObject creatureObject = (GameObject) Instantiate(CreaturePrefab);
			// Integer Random.Range excludes its upper bound, so each roll is 1 to 4, and each of
			// the four spawn points has equal odds.
			int randomNumber = UnityEngine.Random.Range(1,5);
			int randomNumberForBeastMonster = UnityEngine.Random.Range(1,5);
			int randomNumberForHealMonster = UnityEngine.Random.Range(1,5);
			//left bottom
			if(randomNumber == 1) {
				// A roll of 1 on the second die (one in four) makes a red creature with hitPower
				// -10; otherwise hitPower is -5.
				if(randomNumberForBeastMonster == 1) {
					creatureObject.GetComponent<SpriteRenderer>().color = Color.red;
					creatureObject.GetComponent<CreatureWalkScript>().hitPower = -10f;
				} else {
					creatureObject.GetComponent<CreatureWalkScript>().hitPower = -5f;
				}
				
				creatureObject.GetComponent<CreatureWalkScript>().DIRECTION = 0;
				creatureObject.transform.position = new Vector3(9.5f, 0.5f);
				
			//right middle	
			} else if(randomNumber == 2) {
				// A roll of 1 on the heal die makes a magenta creature with hitPower 7, the only
				// positive value set here.
				if(randomNumberForHealMonster == 1) {
					creatureObject.GetComponent<SpriteRenderer>().color = Color.magenta;
					creatureObject.GetComponent<CreatureWalkScript>().hitPower = 7f;
				} else {
					creatureObject.GetComponent<CreatureWalkScript>().hitPower = -5f;
				}
				
				creatureObject.GetComponent<CreatureWalkScript>().DIRECTION = 3;
				creatureObject.transform.position = new Vector3(19f, 5.5f);
				
			// right top
			} else if(randomNumber == 3) {
				// Same one-in-four odds as the first spawn point, but this branch tests for 3.
				if(randomNumberForBeastMonster == 3) {
					creatureObject.GetComponent<SpriteRenderer>().color = Color.red;
					creatureObject.GetComponent<CreatureWalkScript>().hitPower = -10f;
				} else {
					creatureObject.GetComponent<CreatureWalkScript>().hitPower = -5f;
				}
				creatureObject.GetComponent<CreatureWalkScript>().DIRECTION = 2;
				creatureObject.transform.position = new Vector3(9.5f, 11f);
				
			// left middle	
			} else if(randomNumber == 4) {
				if(randomNumberForHealMonster == 1) {
					creatureObject.GetComponent<SpriteRenderer>().color = Color.magenta;
					creatureObject.GetComponent<CreatureWalkScript>().hitPower = 7f;
				} else {
					creatureObject.GetComponent<CreatureWalkScript>().hitPower = -5f;
				}
				creatureObject.GetComponent<CreatureWalkScript>().DIRECTION = 1;
				creatureObject.transform.position = new Vector3(0.5f, 5.5f);
			} else {
				if(randomNumberForBeastMonster == 1) {
					creatureObject.GetComponent<SpriteRenderer>().color = Color.red;
					creatureObject.GetComponent<CreatureWalkScript>().hitPower = -10f;
				} else {
					creatureObject.GetComponent<CreatureWalkScript>().hitPower = -5f;
				}
				
				creatureObject.GetComponent<CreatureWalkScript>().DIRECTION = 0;
				creatureObject.transform.position = new Vector3(9.5f, 0f);
			}
            // Every ninth spawn is followed by a 1 second pause instead of 3: counter reaches 9,
            // is reset to 0, and the count starts over.
            counter++;
            if(counter > 8) {
                counter = 0;
                yield return new WaitForSeconds(1f);
            }
            else {
                yield return new WaitForSeconds(3f);  
            }
        }
    }
    


	
	/// <summary>
	/// Returns null outside the grid, so callers can pass truncated world positions without their
	/// own range checks.
	/// </summary>
	public GameObject GetBlockAtPosition(int x, int y) {
		if (!IsValidGridPos(x, y)) { return null; }
		return levelGrid[x, y];
	}
	
	private bool IsValidGridPos(int x, int y) {
		return (x >= 0 && x < NumBlocksWide && y >= 0 && y < NumBlocksTall);
	}
	
	private void CreateBlockAtPosition(int x, int y) {
		if (IsValidGridPos(x, y)) {
			GameObject newBlock = Instantiate(GridBlockTemplate) as GameObject;
			newBlock.transform.position = new Vector3(x, y);
			levelGrid[x, y] = newBlock;
			
			GridBlock newBlockState = newBlock.GetComponent<GridBlock>();
			newBlockState.CurrentState = GridBlock.BlockState.None;
			
			// Row-major flat index, e.g. x = 3, y = 2 on a 20-wide grid gives 43.
			int flat2DIndex = y * NumBlocksWide + x;
			if (Array.IndexOf(wallIndexes, flat2DIndex) != -1) {
				
				newBlockState.CurrentState = GridBlock.BlockState.Wall;
								
				// Only wall blocks get a BoxCollider2D, the "Wall" tag and layer 11 here.
				newBlockState.gameObject.AddComponent<BoxCollider2D>();
				newBlockState.tag = "Wall";
				newBlockState.gameObject.layer = 11;
			}
		}
	}
}
