/*
 * Stand-in for the Unity editor's scenes and prefabs, which are not written here: builds the
 * objects of the levels "Title" and "Battlefield" that the scripts name, and the prefabs they
 * clone, with blank placeholders for the missing art. Grid positions are the blocks' lower-left
 * corners, so creatures and avatars walk the cells' centres at .5.
 */
using UnityEngine;

public static class Levels {

	static GameObject GridBlockPrefab;
	static GameObject CastlePrefab;
	static GameObject AvatarPrefab;
	static GameObject LevelBoundsPrefab;
	static GameObject GameOverPrefab;
	static GameObject CreaturePrefab;

	/// <summary>
	/// Clears the engine, builds the prefabs, registers both levels and loads "Title".
	/// </summary>
	public static void Start() {
		Application.Clear();
		LayerMask.names[14] = "UserControls";
		Application.levelLoaders["Title"] = LoadTitle;
		Application.levelLoaders["Battlefield"] = LoadBattlefield;
		BuildPrefabs();
		LoadTitle();
	}

	static void BuildPrefabs() {
		// One inactive root, kept through level loads, so the prefabs stay out of the game.
		GameObject prefabs = new GameObject("Prefabs");
		prefabs.SetActive(false);
		Object.DontDestroyOnLoad(prefabs);

		GridBlockPrefab = Make("GridBlock", prefabs);
		GridBlock block = GridBlockPrefab.AddComponent<GridBlock>();
		block.DefaultSprite = Blank<Sprite>("Default");
		block.UpSprite = Blank<Sprite>("Up");
		block.DownSprite = Blank<Sprite>("Down");
		block.RightSprite = Blank<Sprite>("Right");
		block.LeftSprite = Blank<Sprite>("Left");
		block.WallSprite = Blank<Sprite>("Wall");
		block.BaseGroundSprite = Blank<Sprite>("BaseGround");
		Box(GridBlockPrefab, 1f, 0.5f, true);

		CastlePrefab = Make("Castle", prefabs);
		CastlePrefab.AddComponent<SpriteRenderer>();
		CastlePrefab.AddComponent<CastleBaseController>().goodBye = Blank<AudioClip>("GoodBye");
		Box(CastlePrefab, 2f, 1f, true);
		GameObject flag = Make("Flag", CastlePrefab);
		flag.tag = "Flag";
		flag.AddComponent<SpriteRenderer>();

		GameObject selector = Make("Selector", prefabs);
		selector.AddComponent<SpriteRenderer>();

		AvatarPrefab = Make("Avatar", prefabs);
		AvatarPrefab.AddComponent<SpriteRenderer>();
		AvatarPrefab.AddComponent<Animator>();
		AvatarPrefab.AddComponent<Rigidbody2D>();
		Box(AvatarPrefab, 0.8f, 0f, false);
		Move move = AvatarPrefab.AddComponent<Move>();
		// Standing still, so the first FixedUpdate, before Move's first Update, does not move it.
		move.DIRECTION = -1;
		move.joystickXValue = "Horizontal";
		move.joystickYValue = "Vertical";
		PlayerBlockManipulator manipulator = AvatarPrefab.AddComponent<PlayerBlockManipulator>();
		manipulator.PlacementSelectorTemplate = selector;
		manipulator.ActionButtonName = "Fire";
		AvatarPrefab.AddComponent<PlayerHealth>();

		LevelBoundsPrefab = Make("LevelBounds", prefabs);
		Box(LevelBoundsPrefab, 1f, 0.5f, false);

		GameOverPrefab = Make("GameOver", prefabs);
		Make("GameOverText", GameOverPrefab).AddComponent<GUIText>();

		ParticleSystem explosion = Make("Explosion", prefabs).AddComponent<ParticleSystem>();

		// The creature's box is a speck, so it enters a block when its centre does; a larger box
		// would enter the next block while its centre is still in this one and be snapped back.
		CreaturePrefab = Make("Creature", prefabs);
		CreaturePrefab.tag = "Creature";
		CreaturePrefab.AddComponent<SpriteRenderer>();
		CreaturePrefab.AddComponent<Rigidbody2D>();
		Box(CreaturePrefab, 0.01f, 0f, false);
		CreatureWalkScript walk = CreaturePrefab.AddComponent<CreatureWalkScript>();
		walk.DestructionEffect = explosion;
		CreaturePrefab.AddComponent<CreatureWallSensor>().CreatureObject = walk;
	}

	static void LoadTitle() {
		GameRules gameRules = new GameObject("GameRules").AddComponent<GameRules>();
		gameRules.PlayerBaseTemplate = CastlePrefab;
		gameRules.PlayerAvatarTemplate = AvatarPrefab;
		gameRules.LevelBoundsTemplate = LevelBoundsPrefab;
		gameRules.GameOverTemplate = GameOverPrefab;

		GameObject joinTimer = new GameObject("JoinTimer");
		joinTimer.SetActive(false);
		TitleScreenLogic titleScreen = new GameObject("TitleScreen").AddComponent<TitleScreenLogic>();
		titleScreen.JoinTimer = joinTimer;
		titleScreen.JoinTimerValueText = joinTimer.AddComponent<GUIText>();
		titleScreen.LevelToLoad = "Battlefield";
		titleScreen.GameRules = gameRules;

		for (int playerIndex = 0; playerIndex < GameRules.GetMaxPlayers(); playerIndex++) {
			PlayerJoin join = new GameObject("PlayerJoin").AddComponent<PlayerJoin>();
			join.PlayerIndex = playerIndex;
			join.JoinButtonName = "Join" + (playerIndex + 1);
			join.PlayerToon = Make("PlayerToon", join.gameObject);
			join.PlayerToon.SetActive(false);
			join.JoinText = Make("JoinText", join.gameObject);
			join.JoinText.AddComponent<GUIText>().text = "Player " + (playerIndex + 1) + ": press to join";
		}

		new GameObject("Ads").AddComponent<AdsController>();
	}

	static void LoadBattlefield() {
		GameObject mainCamera = new GameObject("Main Camera");
		mainCamera.tag = "MainCamera";
		mainCamera.transform.position = new Vector3(0, 0, -10);
		Camera camera = mainCamera.AddComponent<Camera>();
		camera.orthographicSize = 7f;

		LevelGrid levelGrid = new GameObject("LevelGrid").AddComponent<LevelGrid>();
		levelGrid.GridBlockTemplate = GridBlockPrefab;
		levelGrid.MainCamera = camera;
		levelGrid.CreaturePrefab = CreaturePrefab;

		new GameObject("TouchControls").AddComponent<UpArrow>();
		// Each player's on-screen controls, in a column beside the grid, outside the level bounds.
		string[] controls = { "arrowup", "arrowdown", "arrowleft", "arrowright", "hitbutton 3" };
		for (int i = 0; i < controls.Length; i++) {
			Control(controls[i], "Player0", -1.8f, 10f - 1.5f * i);
			Control(controls[i], "Player1", levelGrid.NumBlocksWide + 1.8f, 10f - 1.5f * i);
		}
	}

	static void Control(string name, string tag, float x, float y) {
		GameObject control = new GameObject(name);
		control.tag = tag;
		control.layer = 14;
		control.transform.position = new Vector3(x, y);
		Box(control, 1f, 0f, true);
	}

	public static GameObject Make(string name, GameObject parent) {
		GameObject made = new GameObject(name);
		made.transform.parent = parent.transform;
		return made;
	}

	static T Blank<T>(string name) where T : Object, new() {
		T blank = new T();
		blank.name = name;
		return blank;
	}

	static void Box(GameObject owner, float size, float offset, bool isTrigger) {
		BoxCollider2D box = owner.AddComponent<BoxCollider2D>();
		box.size = new Vector2(size, size);
		box.offset = new Vector2(offset, offset);
		box.isTrigger = isTrigger;
	}
}
