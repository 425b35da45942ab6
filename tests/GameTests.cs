/*
 * The game's jobs, run through the example's levels on the stand-in engine.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

// The engine's state is one per process, as in Unity.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class GameTests {

	// From the title screen through the countdown to the battle's first frame.
	internal static GameRules Battle() {
		Levels.Start();
		// The countdown ends at 30 s. The grid appears only after a further 0.04 s, so 30.1 s is
		// just past the load.
		Application.Run(30.1f);
		return Object.FindObjectOfType<GameRules>();
	}

	// The fill and colour of the health bar drawn for the object.
	internal static (float fill, Color colour) Bar(GameObject owner) {
		// A bar is two GUI entries with empty text. The first, whose left edge is 10 pixels left
		// of the object's screen x, is the background, and the entry after it is the fill. Fill is
		// the ratio of their widths: for example, a fill 40 wide over a background 100 wide gives
		// 0.4.
		float left = Camera.main.WorldToScreenPoint(owner.transform.position).x - 10;
		int empty = GUI.drawn.FindIndex(d => d.text == string.Empty && d.rect.x == left);
		return (GUI.drawn[empty + 1].rect.width / GUI.drawn[empty].rect.width, GUI.drawn[empty + 1].color);
	}

	// Runs frames until the condition holds, for five seconds at most.
	static void RunUntil(System.Func<bool> done) {
		// Done is checked before each frame, so it stops as soon as the condition holds. 250
		// frames at 0.02 s each make the five seconds.
		for (int frame = 0; frame < 250 && !done(); frame++) { Application.Frame(); }
	}

	static GridBlock BlockAt(int x, int y) {
		// GetBlockAtPosition takes whole cell coordinates, and the block's state lives in its
		// GridBlock.
		return Object.FindObjectOfType<LevelGrid>().GetBlockAtPosition(x, y).GetComponent<GridBlock>();
	}

	[Fact]
	public void PlayersZeroAndThreeJoinAndTheCountdownLoadsTheBattlefield() {
		Levels.Start();
		Application.Run(0.1f);
		foreach (PlayerJoin join in Object.FindObjectsOfType<PlayerJoin>()) {
			// Only players 0 and 3 join. A joined player shows their toon and hides their join
			// text, and the others do the reverse.
			bool joins = join.PlayerIndex == 0 || join.PlayerIndex == 3;
			Assert.Equal(joins, join.PlayerToon.activeSelf);
			Assert.Equal(!joins, join.JoinText.activeSelf);
		}
		GameRules gameRules = Object.FindObjectOfType<GameRules>();
		Assert.Equal(2, gameRules.GetReadyPlayers());
		TitleScreenLogic titleScreen = Object.FindObjectOfType<TitleScreenLogic>();
		Assert.True(titleScreen.JoinTimer.activeSelf);
		Assert.Equal("29", titleScreen.JoinTimerValueText.text);

		// At 0.1 + 29.9 = 30 s the timer reads 0 but no grid exists yet. Two more frames (0.04 s)
		// replace the title screen with the grid. The same GameRules object is carried over.
		Application.Run(29.9f);
		Assert.Equal("0", titleScreen.JoinTimerValueText.text);
		Assert.Null(Object.FindObjectOfType<LevelGrid>());
		Application.Run(0.04f);
		Assert.Null(Object.FindObjectOfType<TitleScreenLogic>());
		Assert.Same(gameRules, Object.FindObjectOfType<GameRules>());
		Assert.NotNull(Object.FindObjectOfType<LevelGrid>());
	}

	[Fact]
	public void TheBattleBuildsTheGridACastleAndAnAvatarForEachPlayerAndTheBounds() {
		GameRules gameRules = Battle();
		LevelGrid levelGrid = Object.FindObjectOfType<LevelGrid>();
		// A 20 by 12 grid gives 240 blocks, and the camera sits at its centre (10, 6). The four
		// layer-11 colliders are the bounds, and there is one castle per joined player.
		Assert.Equal(20 * 12, Object.FindObjectsOfType<GridBlock>().Length);
		Assert.Equal(new Vector3(10, 6, -10), levelGrid.MainCamera.transform.position);
		Assert.Equal(4, Object.FindObjectsOfType<BoxCollider2D>().Count(c => c.gameObject.layer == 11));
		Assert.Equal(2, Object.FindObjectsOfType<CastleBaseController>().Length);
		foreach (int playerIndex in new[] { 0, 3 }) {
			PlayerState state = gameRules.GetPlayerState(playerIndex);
			Color colour = GameRules.GetColorForPlayer(playerIndex);
			// Flag renderers take the player's colour, and every other part of the castle stays
			// white.
			Assert.All(state.Base.GetComponentsInChildren<SpriteRenderer>(), r => Assert.Equal(r.tag == "Flag" ? colour : Color.white, r.color));
			Assert.Equal(playerIndex == 0 ? new Vector3(1, 1) : new Vector3(17, 9), state.Base.transform.position);
			// A castle covers the 2 by 2 cells up and right of its position. For player 0 at (1,
			// 1) those are (1, 1), (2, 1), (1, 2) and (2, 2), all in the Base state.
			int x = (int)state.Base.transform.position.x, y = (int)state.Base.transform.position.y;
			Assert.All(new[] { (x, y), (x + 1, y), (x, y + 1), (x + 1, y + 1) }, b => Assert.Equal(GridBlock.BlockState.Base, levelGrid.GetBlockAtPosition(b.Item1, b.Item2).GetComponent<GridBlock>().CurrentState));

			// Avatars start at the centres of the corner cells. Axis and button names count from
			// 1, so player 3 uses "Horizontal4" and "Fire4".
			Assert.Equal(playerIndex == 0 ? new Vector3(0.5f, 0.5f) : new Vector3(19.5f, 11.5f), state.Avatar.transform.position);
			Assert.Equal(colour, state.Avatar.GetComponent<SpriteRenderer>().color);
			Assert.Equal("Horizontal" + (playerIndex + 1), state.Avatar.GetComponent<Move>().joystickXValue);
			Assert.Equal("Fire" + (playerIndex + 1), state.Avatar.GetComponent<PlayerBlockManipulator>().ActionButtonName);
			Assert.Equal(colour, state.Avatar.GetComponent<PlayerBlockManipulator>().SelectorColor);
		}
	}

	[Fact]
	public void CreaturesSpawnAtOnceThenEveryThreeSecondsAsTheirEdgePointGivesThem() {
		// Each spawn point's cell: its direction, and the colour and hitPower of its rarer kind.
		var points = new Dictionary<(int, int), (int direction, Color colour, float hitPower)> {
			{ (9, 0), (0, Color.red, -10f) },
			{ (19, 5), (3, Color.magenta, 7f) },
			{ (9, 11), (2, Color.red, -10f) },
			{ (0, 5), (1, Color.magenta, 7f) },
		};
		Levels.Start();
		// 30.02 s is one frame after the countdown ends. The 320 frames that follow cover 6.4 s.
		Application.Run(30.02f);
		HashSet<CreatureWalkScript> seen = new HashSet<CreatureWalkScript>();
		List<float> spawnTimes = new List<float>();
		for (int frame = 0; frame < 320; frame++) {
			Application.Frame();
			// seen.Add is true only the first time it meets a creature, so each creature is
			// checked and timed once, on the frame it first appears.
			foreach (CreatureWalkScript creature in Object.FindObjectsOfType<CreatureWalkScript>().Where(seen.Add)) {
				spawnTimes.Add(Time.time);
				// Truncating the position gives the spawn cell. The cells' directions show the
				// codes: 0 heads up from the bottom row, 1 heads right, 2 heads down and 3 heads
				// left.
				var point = points[((int)creature.transform.position.x, (int)creature.transform.position.y)];
				Color colour = creature.GetComponent<SpriteRenderer>().color;
				Assert.Equal(point.direction, creature.DIRECTION);
				// Only a creature in the point's rarer colour takes that point's hitPower, and
				// every white one hits for -5.
				Assert.Equal(colour.Equals(point.colour) ? point.hitPower : -5f, creature.hitPower);
				Assert.Contains(colour, new[] { Color.white, point.colour });
			}
		}
		// Times are taken relative to the first spawn and rounded to 0.01 s. Exactly three spawns
		// must fall within the 6.4 s, at 0, 3 and 6.
		Assert.Equal(new[] { 0f, 3f, 6f }, spawnTimes.Select(t => (float)System.Math.Round(t - spawnTimes[0], 2)));
	}

	[Fact]
	public void ACreatureWalksFacingItsWayTurnsAtEdgesAndWallsAndIsFlungByArrows() {
		Battle();
		CreatureWalkScript creature = Object.FindObjectOfType<CreatureWalkScript>();
		// Heading 1 (right) from (5.5, 5.5), the creature reaches the MoveUp block two cells on at
		// (7, 5).
		creature.transform.position = new Vector3(5.5f, 5.5f);
		creature.DIRECTION = 1;
		BlockAt(7, 5).CurrentState = GridBlock.BlockState.MoveUp;
		Application.Run(0.1f);
		Assert.True(creature.transform.position.x > 5.5f);
		Assert.Equal(270f, creature.transform.eulerAngles.z);

		// The turn happens at the arrow cell's centre. Within two frames it is moving up at 8 and
		// facing 0°, and 0.2 s later it is back to walking at 3.
		RunUntil(() => creature.DIRECTION != 1);
		Assert.Equal(new Vector3(7.5f, 5.5f), creature.transform.position);
		Application.Run(0.04f);
		Assert.Equal(8f, creature.rigidbody2D.velocity.y);
		Assert.Equal(0f, creature.transform.eulerAngles.z);
		Application.Run(0.2f);
		Assert.Equal(3f, creature.rigidbody2D.velocity.y);

		GameObject wall = new GameObject("Wall");
		wall.tag = "Wall";
		wall.transform.position = new Vector3(7.5f, 9.5f);
		wall.AddComponent<BoxCollider2D>();
		// Moving up, it meets the wall at (7.5, 9.5) and must turn sideways to 1 or 3, standing on
		// the wall's centre.
		RunUntil(() => creature.DIRECTION != 0);
		Assert.Contains(creature.DIRECTION, new[] { 1, 3 });
		Assert.Equal(new Vector3(7.5f, 9.5f), creature.transform.position);

		// Column 19 is the last, so heading right from there must turn it to 3 (left) before it
		// passes x 20.
		creature.transform.position = new Vector3(19.5f, 2.5f);
		creature.DIRECTION = 1;
		Application.Run(0.5f);
		Assert.Equal(3, creature.DIRECTION);
		Assert.True(creature.transform.position.x < 20f);
	}

	[Fact]
	public void ACreatureEnteringACastleExplodesAndChangesItsHealthAndAtZeroTheCastleFalls() {
		GameRules gameRules = Battle();
		// winningPlayer is static, so it is reset here. The creature starts two cells right of
		// castle 0, which covers x 1 to 3, and heads left into it. Its -60 hit leaves the bar at
		// 0.4, shown yellow.
		LevelGrid.winningPlayer = -1;
		GameObject castle = gameRules.GetPlayerState(0).Base;
		CreatureWalkScript creature = Object.FindObjectOfType<CreatureWalkScript>();
		creature.hitPower = -60f;
		creature.transform.position = new Vector3(4.5f, 1.5f);
		creature.DIRECTION = 3;
		Application.Run(0.5f);
		Assert.DoesNotContain(creature, Object.FindObjectsOfType<CreatureWalkScript>());
		ParticleSystem explosion = Object.FindObjectOfType<ParticleSystem>();
		Assert.True(explosion.isPlaying);
		Assert.False(explosion.loop);
		Assert.Equal((0.4f, Color.yellow), Bar(castle));

		// Clearing the list means only the fall's goodBye clip can be in it.
		AudioSource.played.Clear();
		// This last 40 takes the castle from 40 to 0. It must deactivate, mark the base dead and
		// set winningPlayer to 2.
		castle.GetComponent<CastleBaseController>().AdjustCurrentHealth(-40f);
		Application.Frame();
		Assert.False(castle.activeInHierarchy);
		Assert.Equal(new[] { castle.GetComponent<CastleBaseController>().goodBye }, AudioSource.played);
		Assert.False(gameRules.GetPlayerState(0).IsBaseAlive);
		Assert.Equal(2, LevelGrid.winningPlayer);
		Application.Run(1f);
		// The explosion does not loop, and it must be gone one second later.
		Assert.Null(Object.FindObjectOfType<ParticleSystem>());
	}

	[Fact]
	public void ACastleBarTurnsYellowAtHalfAndRedAtAQuarterAndAHealStopsAtTheMaximum() {
		GameObject castle = Battle().GetPlayerState(3).Base;
		CastleBaseController controller = castle.GetComponent<CastleBaseController>();
		// From 100: -50 gives 0.5, which is still yellow. -25 gives 0.25, red. +7 gives 0.32,
		// yellow. +100 is capped at 1, green.
		var steps = new[] { (-50f, 0.5f, Color.yellow), (-25f, 0.25f, Color.red), (7f, 0.32f, Color.yellow), (100f, 1f, Color.green) };
		foreach (var (adjust, fill, colour) in steps) {
			controller.AdjustCurrentHealth(adjust);
			Application.Frame();
			Assert.Equal(fill, Bar(castle).fill, 3);
			Assert.Equal(colour, Bar(castle).colour);
		}
	}

	[Fact]
	public void TheWinnerBannerShowsAndItsButtonReplaysTheBattlefield() {
		GameRules gameRules = Battle();
		LevelGrid levelGrid = Object.FindObjectOfType<LevelGrid>();
		// Setting the winner directly shows the banner on the next frame. It is made of the two
		// texts checked here, and the boxes have empty text.
		LevelGrid.winningPlayer = 2;
		Application.Frame();
		Assert.Equal(new[] { "Player 2Wins!", "Click to play again!" }, GUI.drawn.Select(d => d.text).Where(t => t != string.Empty));

		// GUI.Button flips touch y with Screen.height - y, so this touch lands 60 pixels right of
		// and 60 pixels below the screen centre in GUI coordinates. The touch is removed after one
		// frame, so it presses only once.
		Input.touches.Add(new Touch { position = new Vector2(Screen.width / 2 + 60, Screen.height / 2 - 60) });
		Application.Frame();
		Input.touches.Clear();
		// The press frame resets winningPlayer. The next frame must hold a new LevelGrid under the
		// same GameRules, with both avatars active and no banner.
		Assert.Equal(-1, LevelGrid.winningPlayer);
		Application.Frame();
		Assert.NotSame(levelGrid, Object.FindObjectOfType<LevelGrid>());
		Assert.Same(gameRules, Object.FindObjectOfType<GameRules>());
		Assert.Equal(2, Object.FindObjectsOfType<Move>().Length);
		Assert.True(gameRules.GetPlayerState(0).Avatar.activeInHierarchy && gameRules.GetPlayerState(3).Avatar.activeInHierarchy);
		Assert.DoesNotContain("Click to play again!", GUI.drawn.Select(d => d.text));
	}

	[Fact]
	public void WhenOneCastleOfFourIsLeftTheGameOverTextNamesItsPlayerAtTheGridsCentre() {
		Levels.Start();
		Application.Frame();
		GameRules gameRules = Object.FindObjectOfType<GameRules>();
		// Players 0 and 3 join on their own, so adding 1 and 2 makes four castles.
		gameRules.AddPlayer(1);
		gameRules.AddPlayer(2);
		Application.Run(30.1f);
		// The text must not exist before any of the three falls, and must exist after the third.
		// It names player index 3 as "Player 4", and sits under a parent at the grid's centre (10,
		// 6).
		for (int playerIndex = 0; playerIndex < 3; playerIndex++) {
			Assert.Null(Object.FindObjectOfType<GUIText>());
			gameRules.GetPlayerState(playerIndex).Base.GetComponent<CastleBaseController>().AdjustCurrentHealth(-100f);
		}
		GUIText gameOver = Object.FindObjectOfType<GUIText>();
		Assert.Equal("Player 4 wins!", gameOver.text);
		Assert.Equal(new Vector3(10, 6), gameOver.transform.parent.position);
	}

	[Fact]
	public void TouchesOnEachPlayersControlsMoveTheirAvatarAndPlaceItsBlocks() {
		GameRules gameRules = Battle();
		GameObject avatar0 = gameRules.GetPlayerState(0).Avatar, avatar3 = gameRules.GetPlayerState(3).Avatar;
		// Tag "Player0" holds player 0's controls and "Player1" holds player 3's.
		Input.touches.Add(new Touch { position = Program.ScreenPointOf("arrowright", "Player0") });
		Input.touches.Add(new Touch { position = Program.ScreenPointOf("arrowdown", "Player1") });
		Application.Run(1f);
		Assert.Equal(1f, avatar0.GetComponent<Move>().touchInputX);
		Assert.Equal(-1f, avatar3.GetComponent<Move>().touchInputY);
		// After a second of held touches, avatar 0 has moved right past x 4 from 0.5, and avatar 3
		// has moved down below y 8 from 11.5.
		Assert.True(avatar0.transform.position.x > 4f && avatar3.transform.position.y < 8f);

		Input.touches.Clear();
		// With the arrow touches gone, both avatars' inputs must drop to 0 and avatar 0 must stay
		// still. The hit button places a MoveDown block, the last direction avatar 3 moved, in
		// column 19 of its row.
		Input.touches.Add(new Touch { position = Program.ScreenPointOf("hitbutton 3", "Player1") });
		Application.Frame();
		Input.touches.Clear();
		Assert.Equal(0f, avatar0.GetComponent<Move>().touchInputX);
		Assert.Equal(0f, avatar3.GetComponent<Move>().touchInputY);
		Vector3 stopped = avatar0.transform.position;
		Application.Run(0.1f);
		Assert.Equal(stopped, avatar0.transform.position);
		Assert.Equal(GridBlock.BlockState.MoveDown, BlockAt(19, (int)avatar3.transform.position.y).CurrentState);
	}

	[Fact]
	public void MoveTurnsTouchInputIntoAFourWayCodeAFlipAndTheRunningFlag() {
		GameObject avatar = Battle().GetPlayerState(0).Avatar;
		Move move = avatar.GetComponent<Move>();
		Object.FindObjectOfType<UpArrow>().enabled = false;
		// (x, y) to the direction code and the x scale; ties go to vertical, 0.3 is the dead zone.
		var cases = new[] { (0.5f, 0.8f, 0, 1f), (0.8f, -0.5f, 1, 1f), (-0.6f, -0.6f, 2, -1f), (-1f, 0f, 3, -1f), (0.3f, -0.3f, -1, -1f) };
		foreach (var (x, y, direction, scaleX) in cases) {
			move.touchInputX = x;
			move.touchInputY = y;
			Application.Run(0.04f);
			Assert.Equal(direction, move.DIRECTION);
			Assert.Equal(direction != -1, avatar.GetComponent<Animator>().GetBool("isRunning"));
			if (direction != -1) { Assert.Equal(scaleX, avatar.transform.localScale.x); }
			Vector2 velocity = avatar.GetComponent<Rigidbody2D>().velocity;
			// A moving avatar goes at 5 along one axis only, so the sum of the absolute velocity
			// parts is either 5 or 0.
			Assert.Equal(direction == -1 ? 0f : 5f, System.Math.Abs(velocity.x) + System.Math.Abs(velocity.y));
		}
	}

	[Fact]
	public void EachSelectorFollowsItsAvatarInItsColourAndPlacesItsArrow() {
		GameRules gameRules = Battle();
		Object.FindObjectOfType<UpArrow>().enabled = false;
		GameObject avatar = gameRules.GetPlayerState(0).Avatar;
		PlayerBlockManipulator[] manipulators = new[] { avatar, gameRules.GetPlayerState(3).Avatar }.Select(a => a.GetComponent<PlayerBlockManipulator>()).ToArray();
		SpriteRenderer[] selectors = Object.FindObjectsOfType<SpriteRenderer>().Where(r => r.name == "Selector(Clone)").ToArray();
		// The selectors sit on their avatars' cells, (0, 0) and (19, 11), in each player's colour.
		Assert.Equal(new[] { (Color.blue, new Vector3(0, 0)), (Color.yellow, new Vector3(19, 11)) }, selectors.Select(s => (s.color, s.transform.position)));
		// Placing from the start puts MoveRight for player 0 and MoveLeft for player 3.
		foreach (PlayerBlockManipulator manipulator in manipulators) { manipulator.putBlockDown = true; }
		Application.Frame();
		Assert.Equal(GridBlock.BlockState.MoveRight, BlockAt(0, 0).CurrentState);
		Assert.Equal(GridBlock.BlockState.MoveLeft, BlockAt(19, 11).CurrentState);

		// After moving up for 0.3 s and then stopping, the next block must be MoveUp at the
		// avatar's truncated row in column 0, with the selector moved onto it.
		avatar.GetComponent<Move>().touchInputY = 1f;
		Application.Run(0.3f);
		avatar.GetComponent<Move>().touchInputY = 0f;
		Application.Run(0.04f);
		manipulators[0].putBlockDown = true;
		Application.Frame();
		int y = (int)avatar.transform.position.y;
		Assert.Equal(new Vector3(0, y), selectors[0].transform.position);
		Assert.Equal(GridBlock.BlockState.MoveUp, BlockAt(0, y).CurrentState);
	}

	[Fact]
	public void PlacingNeverOverwritesABaseAndADiagonalMoveKeepsTheArrow() {
		GameObject avatar = Battle().GetPlayerState(0).Avatar;
		PlayerBlockManipulator manipulator = avatar.GetComponent<PlayerBlockManipulator>();
		// Move is disabled so that the velocities set below are not replaced before the block is
		// placed.
		avatar.GetComponent<Move>().enabled = false;
		// Sets the avatar moving from the point for a frame, then places its blocks.
		void PlaceMovingFrom(Vector3 position, Vector2 velocity) {
			avatar.transform.position = position;
			avatar.GetComponent<Rigidbody2D>().velocity = velocity;
			Application.Frame();
			manipulator.putBlockDown = true;
			Application.Frame();
		}
		// The up move over castle cell (1, 1) must leave it Base. The diagonal move at (5.5, 5.5)
		// must keep the arrow chosen by that up move, so the block there becomes MoveUp.
		PlaceMovingFrom(new Vector3(1.5f, 1.5f), new Vector2(0, 0.5f));
		Assert.Equal(GridBlock.BlockState.Base, BlockAt(1, 1).CurrentState);
		PlaceMovingFrom(new Vector3(5.5f, 5.5f), new Vector2(1, 1));
		Assert.Equal(GridBlock.BlockState.MoveUp, BlockAt(5, 5).CurrentState);
	}

	[Fact]
	public void EachBlockShowsItsStatesSpriteAndOnlyArrowsFallBackToNoneAfterTheirTimer() {
		Battle();
		// These are three neighbouring cells of row 5. The first is stepped through every state,
		// and each state must show its sprite after one frame.
		GridBlock arrow = BlockAt(3, 5), wall = BlockAt(4, 5), ground = BlockAt(5, 5);
		var sprites = new Dictionary<GridBlock.BlockState, Sprite> {
			{ GridBlock.BlockState.MoveLeft, arrow.LeftSprite },
			{ GridBlock.BlockState.MoveRight, arrow.RightSprite },
			{ GridBlock.BlockState.MoveUp, arrow.UpSprite },
			{ GridBlock.BlockState.MoveDown, arrow.DownSprite },
			{ GridBlock.BlockState.Wall, arrow.WallSprite },
			{ GridBlock.BlockState.Base, arrow.BaseGroundSprite },
			{ GridBlock.BlockState.None, arrow.DefaultSprite },
		};
		foreach (var sprite in sprites) {
			arrow.CurrentState = sprite.Key;
			Application.Frame();
			Assert.Same(sprite.Value, arrow.GetComponent<SpriteRenderer>().sprite);
		}
		arrow.CurrentState = GridBlock.BlockState.MoveLeft;
		wall.CurrentState = GridBlock.BlockState.Wall;
		ground.CurrentState = GridBlock.BlockState.Base;
		// 0.1 s before ARROW_TIMER the arrow still holds. 0.2 s later it must be None with the
		// default sprite, while the wall and the base are unchanged.
		Application.Run(arrow.ARROW_TIMER - 0.1f);
		Assert.Equal(GridBlock.BlockState.MoveLeft, arrow.CurrentState);
		Application.Run(0.2f);
		Assert.Equal(new[] { GridBlock.BlockState.None, GridBlock.BlockState.Wall, GridBlock.BlockState.Base }, new[] { arrow.CurrentState, wall.CurrentState, ground.CurrentState });
		Assert.Same(arrow.DefaultSprite, arrow.GetComponent<SpriteRenderer>().sprite);
	}
}
