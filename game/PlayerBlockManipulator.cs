/*
 * Lets a player stamp direction blocks onto the grid. A selector object follows the avatar and
 * points the way it moves, and when putBlockDown is set, the grid blocks under each selector take
 * the matching move state. Selectors live in an array that grows by one per
 * IncrementNumBlockSelectors call. Start creates the first one and aims it right for even player
 * indexes and left for odd ones.
 */
using UnityEngine;
using System;

public class PlayerBlockManipulator : MonoBehaviour {

	public GameObject PlacementSelectorTemplate;
	public string ActionButtonName;
	public Color SelectorColor;
	
	private GameObject[] placementSelectors = new GameObject[] {};
	private GridBlock.BlockState blockStateToPlace;
	/// <summary>
	/// Set from outside; Update clears it before placing, so each set places blocks once.
	/// </summary>
	public bool putBlockDown = false;
	
	private void Start() {
		IncrementNumBlockSelectors();
		
		GameRules gameRules = FindObjectOfType<GameRules>();
		int playerNumber = gameRules.GetPlayerIndexOfAvatar(gameObject);
		if (playerNumber != GameRules.INVALID_PLAYER_ID) {
			
			Vector3 defaultPlayerBlockDirection = new Vector3(1 ,0, 0);
			
			if (playerNumber % 2 == 1) {
				defaultPlayerBlockDirection.x *= -1;
			}
			
			
			UpdateSelectorPositioning(defaultPlayerBlockDirection);

		}
		
	}
	
	private void Update() {
		// Update Block Placement Direction Logic
		Vector3 moveDirection = rigidbody2D.velocity;
		moveDirection.Normalize();
		
		// The aim changes only while moving; when velocity is near zero, the last direction and
		// block type stay.
		if (Mathf.Abs(moveDirection.x) > 0.01f || Mathf.Abs(moveDirection.y) > 0.01f) {
			UpdateSelectorPositioning(moveDirection);
		}
		
		
		// Update Block Placement Input Logic
		if (putBlockDown == true) {
			putBlockDown = false;
			HandleBlockPlacementButtonPressed();
		} 
	}
	
	private void IncrementNumBlockSelectors() {
		
		// Allocate new memory for placementSelectors array
		int newSize = placementSelectors.Length + 1;
		GameObject[] tempPlacementSelectors = new GameObject[newSize];
		placementSelectors.CopyTo(tempPlacementSelectors, 0);
		
		placementSelectors = tempPlacementSelectors;
		
		
		// Spawn new GameObject to be our block selector
		GameObject selectorBlock = Instantiate(PlacementSelectorTemplate) as GameObject;
		placementSelectors[newSize - 1] = selectorBlock;
		
		SpriteRenderer blockRenderer = selectorBlock.GetComponent<SpriteRenderer>();
		blockRenderer.color = SelectorColor;
	}
	
	private void UpdateSelectorPositioning(Vector3 inSelectionDirection) {
		int iter = 0;
		
		inSelectionDirection.Normalize();
		
		foreach (GameObject placementSelector in placementSelectors) {
			// Selector i sits i steps along the direction, so the first one covers the avatar's
			// own cell. Coordinates are truncated toward zero, e.g. (3.7, 5.2) becomes (3, 5).
			Vector3 updated = transform.position + (iter * inSelectionDirection);
			updated.x = (int)updated.x;
			updated.y = (int)updated.y;
			placementSelector.transform.position = updated;
			iter += 1;
		}

		// Only a direction close to an axis changes the block type; a diagonal such as (0.707,
		// 0.707) keeps the previous one.
		if (inSelectionDirection.x > 0.9f) {
			blockStateToPlace = GridBlock.BlockState.MoveRight;
		}
		else if (inSelectionDirection.x < -0.9f) {
			blockStateToPlace = GridBlock.BlockState.MoveLeft;
		}
		else if (inSelectionDirection.y > 0.9f) {
			blockStateToPlace = GridBlock.BlockState.MoveUp;
		} 
		else if (inSelectionDirection.y < -0.9f) {
			blockStateToPlace = GridBlock.BlockState.MoveDown;
		}
	}
	
	private void HandleBlockPlacementButtonPressed() {
		
		LevelGrid levelGrid = FindObjectOfType<LevelGrid>();
		
		foreach (GameObject placementSelector in placementSelectors) {
			GameObject blockObject = levelGrid.GetBlockAtPosition((int)placementSelector.transform.position.x, (int)placementSelector.transform.position.y);

			if (blockObject == null) continue;
			
			GridBlock blockState = blockObject.GetComponent<GridBlock>();
			if (blockState == null) continue;
			
			
			// Base blocks are never overwritten; every other state, walls included, is replaced.
			if (blockState != null && blockState.CurrentState != GridBlock.BlockState.Base) {
				blockState.CurrentState = blockStateToPlace;
			}
		}
	}
}
