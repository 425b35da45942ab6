/*
 * Stand-in for the Unity editor's player and the touch screen: loads "Title", then reads standard
 * input line by line. "SECONDS" lets that much time pass; "SECONDS NAME TAG" holds a touch on that
 * named control meanwhile (e.g. "2 arrowright Player0"); "SECONDS X Y" holds a touch on that screen
 * point. It prints the texts shown whenever they change, and after each line the time and the
 * screen as text.
 */
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;
using Object = UnityEngine.Object;

public static class Program {

	static string shownTexts = string.Empty;

	public static void Main() {
		Levels.Start();
		string line;
		while ((line = Console.ReadLine()) != null) {
			string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
			if (words.Length == 0) { continue; }
			float x, y;
			if (words.Length == 3 && Number(words[1], out x) && Number(words[2], out y)) {
				Input.touches.Add(new Touch { position = new Vector2(x, y) });
			} else if (words.Length >= 3) {
				Input.touches.Add(new Touch { position = ScreenPointOf(string.Join(" ", words, 1, words.Length - 2), words[words.Length - 1]) });
			}
			Application.Run(float.Parse(words[0], CultureInfo.InvariantCulture), PrintTextsIfChanged);
			Input.touches.Clear();
			PrintScreen();
		}
	}

	static bool Number(string word, out float value) {
		return float.TryParse(word, NumberStyles.Float, CultureInfo.InvariantCulture, out value);
	}

	/// <summary>
	/// Where the named control with that tag shows on the screen.
	/// </summary>
	public static Vector2 ScreenPointOf(string name, string tag) {
		Collider2D control = Object.FindObjectsOfType<Collider2D>().First(c => c.name == name && c.tag == tag);
		return Camera.main.WorldToScreenPoint(control.transform.position);
	}

	// GUI labels and buttons, then the active GUITexts.
	static string Texts() {
		return string.Join(" | ", GUI.drawn.Where(d => d.text != string.Empty).Select(d => d.text).Concat(Object.FindObjectsOfType<GUIText>().Where(t => t.enabled).Select(t => t.text)));
	}

	static void PrintTextsIfChanged() {
		string texts = Texts();
		if (texts != shownTexts) {
			shownTexts = texts;
			Console.WriteLine(Now() + " texts: " + texts);
		}
	}

	static string Now() {
		return "time " + Time.time.ToString("0.00", CultureInfo.InvariantCulture);
	}

	static void PrintScreen() {
		Console.WriteLine(Now());
		Console.WriteLine("  texts: " + Texts());
		// Each health bar draws its empty box, then its full one over it.
		var boxes = GUI.drawn.Where(d => d.text == string.Empty).ToList();
		for (int i = 0; i + 1 < boxes.Count; i += 2) {
			Console.WriteLine("  health bar at " + boxes[i].rect.x.ToString("0") + "," + boxes[i].rect.y.ToString("0") + ": " + (100 * boxes[i + 1].rect.width / boxes[i].rect.width).ToString("0") + "% " + ColourName(boxes[i + 1].color));
		}
		LevelGrid levelGrid = Object.FindObjectOfType<LevelGrid>();
		if (levelGrid == null || levelGrid.levelGrid == null) { return; }
		// One character a cell: the block's state, then creatures (c) and avatars (their player index).
		char[,] cells = new char[levelGrid.NumBlocksWide, levelGrid.NumBlocksTall];
		for (int x = 0; x < levelGrid.NumBlocksWide; x++) {
			for (int y = 0; y < levelGrid.NumBlocksTall; y++) {
				cells[x, y] = ".<>^v#B"[(int)levelGrid.GetBlockAtPosition(x, y).GetComponent<GridBlock>().CurrentState];
			}
		}
		foreach (CreatureWalkScript creature in Object.FindObjectsOfType<CreatureWalkScript>()) {
			Mark(cells, creature.transform.position, 'c');
		}
		for (int playerIndex = 0; playerIndex < GameRules.GetMaxPlayers(); playerIndex++) {
			GameObject avatar = GameRules.PlayerStates[playerIndex].Avatar;
			if (avatar != null && avatar.activeInHierarchy) {
				Mark(cells, avatar.transform.position, (char)('0' + playerIndex));
			}
		}
		for (int y = levelGrid.NumBlocksTall - 1; y >= 0; y--) {
			Console.WriteLine("  " + new string(Enumerable.Range(0, levelGrid.NumBlocksWide).Select(x => cells[x, y]).ToArray()));
		}
	}

	static void Mark(char[,] cells, Vector3 position, char mark) {
		int x = (int)Math.Floor(position.x), y = (int)Math.Floor(position.y);
		if (x >= 0 && x < cells.GetLength(0) && y >= 0 && y < cells.GetLength(1)) {
			cells[x, y] = mark;
		}
	}

	static string ColourName(Color colour) {
		if (colour.Equals(Color.green)) { return "green"; }
		if (colour.Equals(Color.yellow)) { return "yellow"; }
		return colour.Equals(Color.red) ? "red" : colour.r + "," + colour.g + "," + colour.b;
	}
}
