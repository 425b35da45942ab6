/*
 * The game's jobs, run through the example's levels on the stand-in engine.
 */
using System.Linq;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

// The engine's state is one per process, as in Unity.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class GameTests {

	// From the title screen through the countdown to the battle's first frame.
	static GameRules Battle() {
		Levels.Start();
		Application.Run(30.1f);
		return Object.FindObjectOfType<GameRules>();
	}

	[Fact]
	public void PlayersZeroAndThreeJoinAndTheCountdownLoadsTheBattlefield() {
		Levels.Start();
		Application.Run(0.1f);
		foreach (PlayerJoin join in Object.FindObjectsOfType<PlayerJoin>()) {
			bool joins = join.PlayerIndex == 0 || join.PlayerIndex == 3;
			Assert.Equal(joins, join.PlayerToon.activeSelf);
			Assert.Equal(!joins, join.JoinText.activeSelf);
		}
		GameRules gameRules = Object.FindObjectOfType<GameRules>();
		Assert.Equal(2, gameRules.GetReadyPlayers());
		TitleScreenLogic titleScreen = Object.FindObjectOfType<TitleScreenLogic>();
		Assert.True(titleScreen.JoinTimer.activeSelf);
		Assert.Equal("29", titleScreen.JoinTimerValueText.text);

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
		Assert.Equal(20 * 12, Object.FindObjectsOfType<GridBlock>().Length);
		Assert.Equal(new Vector3(10, 6, -10), levelGrid.MainCamera.transform.position);
		Assert.Equal(4, Object.FindObjectsOfType<BoxCollider2D>().Count(c => c.gameObject.layer == 11));
		Assert.Equal(2, Object.FindObjectsOfType<CastleBaseController>().Length);
		foreach (int playerIndex in new[] { 0, 3 }) {
			PlayerState state = gameRules.GetPlayerState(playerIndex);
			Color colour = GameRules.GetColorForPlayer(playerIndex);
			Assert.All(state.Base.GetComponentsInChildren<SpriteRenderer>(), r => Assert.Equal(r.tag == "Flag" ? colour : Color.white, r.color));
			Assert.Equal(playerIndex == 0 ? new Vector3(1, 1) : new Vector3(17, 9), state.Base.transform.position);
			int x = (int)state.Base.transform.position.x, y = (int)state.Base.transform.position.y;
			Assert.All(new[] { (x, y), (x + 1, y), (x, y + 1), (x + 1, y + 1) }, b => Assert.Equal(GridBlock.BlockState.Base, levelGrid.GetBlockAtPosition(b.Item1, b.Item2).GetComponent<GridBlock>().CurrentState));

			Assert.Equal(playerIndex == 0 ? new Vector3(0.5f, 0.5f) : new Vector3(19.5f, 11.5f), state.Avatar.transform.position);
			Assert.Equal(colour, state.Avatar.GetComponent<SpriteRenderer>().color);
			Assert.Equal("Horizontal" + (playerIndex + 1), state.Avatar.GetComponent<Move>().joystickXValue);
			Assert.Equal("Fire" + (playerIndex + 1), state.Avatar.GetComponent<PlayerBlockManipulator>().ActionButtonName);
			Assert.Equal(colour, state.Avatar.GetComponent<PlayerBlockManipulator>().SelectorColor);
		}
	}
}
