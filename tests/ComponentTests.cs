/*
 * The jobs of the components that no level of the example holds, each on an object built here with
 * the component, its children and the device input it reads, run by the stand-in engine.
 */
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

public class ComponentTests {

	// A cleared engine with the main camera at the origin.
	static void EmptyScene() {
		// Clearing first matters because the engine's objects and input outlive each test.
		// Camera.main needs this enabled camera tagged "MainCamera", since the screen mapping and
		// GameTests.Bar both go through it.
		Application.Clear();
		GameObject mainCamera = new GameObject("Main Camera");
		mainCamera.tag = "MainCamera";
		mainCamera.AddComponent<Camera>();
	}

	// Runs a body into the object: how often its renderer turned off in 1.5 s. It must be on again
	// 2.5 s later.
	static int BlinksWhenHit(GameObject target) {
		// Both boxes are the default 1 by 1. The body starts 2 units to the right and moves at -5
		// units a second, so the boxes begin to overlap after about 0.2 s. Physics2D.Step then
		// sends the collision message to both objects, because the body has a Rigidbody2D.
		target.AddComponent<BoxCollider2D>();
		GameObject body = new GameObject("Body");
		body.transform.position = target.transform.position + new Vector3(2, 0);
		body.AddComponent<BoxCollider2D>();
		body.AddComponent<Rigidbody2D>().velocity = new Vector2(-5, 0);
		int blinks = 0;
		bool shown = true;
		// The callback compares the renderer with its state at the previous call, so only a change
		// from shown to hidden adds a blink. A renderer that stays off counts once.
		Application.Run(1.5f, () => {
			blinks += shown && !target.renderer.enabled ? 1 : 0;
			shown = target.renderer.enabled;
		});
		// Removing the body means no new contact can begin. The extra 2.5 s let any blinking run
		// out before the check that the renderer ends up on.
		Object.Destroy(body);
		Application.Run(2.5f);
		Assert.True(target.renderer.enabled);
		return blinks;
	}

	[Fact]
	public void ThePointerOverAnUpArrowPushesItsTaggedPlayersAvatarUpUntilItLeaves() {
		// The level's own UpArrow is disabled so that only the arrows built here can set
		// touchInputY.
		GameRules gameRules = GameTests.Battle();
		Object.FindObjectOfType<UpArrow>().enabled = false;
		// Tag "Player0" goes with player index 0 and "Player1" with index 3. The arrows sit just
		// outside the 20-unit-wide grid, left of x 0 and right of x 20.
		foreach (var (tag, playerIndex) in new[] { ("Player0", 0), ("Player1", 3) }) {
			GameObject upArrow = new GameObject("UpArrow");
			upArrow.tag = tag;
			upArrow.transform.position = new Vector3(playerIndex == 0 ? -1.8f : 21.8f, 12f);
			upArrow.AddComponent<BoxCollider2D>();
			upArrow.AddComponent<Player1UpArrow>();
			Move move = gameRules.GetPlayerState(playerIndex).Avatar.GetComponent<Move>();
			// Putting the mouse on the arrow's screen point must set touchInputY to 1 within one
			// frame. Moving it to the screen corner must set it back to 0.
			Input.mousePosition = Camera.main.WorldToScreenPoint(upArrow.transform.position);
			Application.Frame();
			Assert.Equal(1f, move.touchInputY);
			Input.mousePosition = new Vector3(0, 0);
			Application.Frame();
			Assert.Equal(0f, move.touchInputY);
		}
	}

	[Fact]
	public void PlayerHealthCapsAndRecoloursItsBarDiesInTwoStagesAndBlinksWhenHit() {
		EmptyScene();
		GameObject hero = new GameObject("Hero");
		hero.AddComponent<SpriteRenderer>();
		PlayerHealth health = hero.AddComponent<PlayerHealth>();
		Application.Frame();
		// Each step is an adjustment, the fill it should leave and the bar colour. From 100, -60
		// leaves 40 (0.4, yellow). +100 is capped at 100 (1, green). -95 leaves 5 (0.05, red).
		var steps = new[] { (-60f, 0.4f, Color.yellow), (100f, 1f, Color.green), (-95f, 0.05f, Color.red) };
		foreach (var (adjust, fill, colour) in steps) {
			health.TakeDamage(adjust);
			Application.Frame();
			Assert.Equal(fill, GameTests.Bar(hero).fill, 3);
			Assert.Equal(colour, GameTests.Bar(hero).colour);
		}
		// One hit blinks it off every 0.2 s for a second.
		Assert.Equal(5, BlinksWhenHit(hero));

		// At 5: -10 starts the dying blink, +7 does not destroy, a later drop to -3 does.
		health.AdjustCurrentHealth(-10f);
		// The renderer is already off before any frame runs, so the dying blink starts inside
		// AdjustCurrentHealth itself.
		Assert.False(hero.renderer.enabled);
		health.AdjustCurrentHealth(7f);
		Application.Frame();
		// The frame gives any pending destroy time to land, so an object that is still active here
		// was not destroyed by the +7.
		Assert.True(hero.activeInHierarchy);
		health.AdjustCurrentHealth(-5f);
		Application.Frame();
		Assert.False(hero.activeInHierarchy);
	}

	[Fact]
	public void APlayerIsPlantedAtDepthZeroAndBlinksWhenHit() {
		EmptyScene();
		GameObject hero = new GameObject("Hero");
		// z is 3 here. After one frame the player must be at depth 0 with x and y unchanged.
		hero.transform.position = new Vector3(1, 2, 3);
		hero.AddComponent<SpriteRenderer>();
		hero.AddComponent<player>();
		Application.Frame();
		Assert.Equal(new Vector3(1, 2, 0), hero.transform.position);
		// One hit blinks it off every 0.2 s for a second.
		Assert.Equal(5, BlinksWhenHit(hero));
	}

	[Fact]
	public void EachCollisionShowsTheOthersEyeAndTheHundredthHidesIt() {
		EmptyScene();
		// The puncher has a Rigidbody2D at rest, and both boxes sit at the origin. This pair
		// overlaps on the first frame, which counts as a collision that began.
		GameObject puncher = new GameObject("Puncher");
		puncher.AddComponent<BoxCollider2D>();
		puncher.AddComponent<Rigidbody2D>();
		Collision collision = puncher.AddComponent<Collision>();
		GameObject target = new GameObject("Target");
		target.AddComponent<BoxCollider2D>();
		Renderer eye = Levels.Make("Eye", target).AddComponent<SpriteRenderer>();
		eye.enabled = false;
		Application.Frame();
		Assert.True(eye.enabled);
		Assert.Equal(1, collision.hitNumber);

		// Moving to x 5 drops the pair from Physics2D's touching set, and moving back starts it
		// again. Two such hits take 98 to 100, and the hundredth must deactivate the target.
		collision.hitNumber = 98;
		for (int hit = 0; hit < 2; hit++) {
			puncher.transform.position = new Vector3(5, 0);
			Application.Frame();
			puncher.transform.position = new Vector3(0, 0);
			Application.Frame();
		}
		Assert.Equal(100, collision.hitNumber);
		Assert.False(target.activeSelf);
	}

	[Fact]
	public void PunchesStartHiddenAndEachChangeOfDirectionFiresItsTriggerOnceAndShowsOnlyItsWeapon() {
		EmptyScene();
		GameObject fighter = new GameObject("Fighter");
		// The order of these names matches the activeSelf order checked at the end.
		string[] weapons = { "punchUp", "punchRight", "punchDown", "punchLeft" };
		GameObject[] punches = weapons.Select(w => Levels.Make(w, fighter)).ToArray();
		Animator animator = fighter.AddComponent<Animator>();
		fighter.AddComponent<ControlAnimation>();
		Assert.All(punches, p => Assert.False(p.activeSelf));

		// (Horizontal, Vertical), each held for five frames.
		foreach (var (h, v) in new[] { (1f, 0f), (0.5f, 1f), (-1f, 0.2f), (-0.5f, -1f), (0.05f, 1f) }) {
			// With a frame of 0.02 s, each pair is held for five frames. The expected trace is (1,
			// 0) Right, (0.5, 1) Up, (-1, 0.2) Left, (-0.5, -1) Down, then (0.05, 1) Up again. The
			// repeat of Up still fires because the direction changed from Down.
			Input.axes["Horizontal"] = h;
			Input.axes["Vertical"] = v;
			Application.Run(0.1f);
		}
		Assert.Equal(new[] { "Right", "Up", "Left", "Down", "Up" }, animator.triggers);
		// Only punchUp, the weapon of the last direction, is left active.
		Assert.Equal(new[] { true, false, false, false }, punches.Select(p => p.activeSelf));
	}

	[Fact]
	public void PopoFacesAndMovesWithTheAxesAndShowsItsTongueOnFireAfterItsCooldown() {
		EmptyScene();
		GameObject popo = new GameObject("Popo");
		popo.AddComponent<Rigidbody2D>();
		GameObject tongue = Levels.Make("Tongue", popo);
		PopoActionScript actions = popo.AddComponent<PopoActionScript>();
		Input.axes["Horizontal"] = 1f;
		// After 1.1 s on the Horizontal axis alone, Popo should face -90° and move at 3 units a
		// second, with the tongue still hidden since Fire1 was never pressed.
		Application.Run(1.1f);
		Assert.False(tongue.activeSelf);
		Assert.Equal(-90f, popo.transform.eulerAngles.z, 3);
		Assert.Equal(new Vector2(3, 0), popo.GetComponent<Rigidbody2D>().velocity);

		// Pressed at 0, 0.6 and 1.1 s: the second comes before HIT_RESET_TIME has passed.
		bool[] shown = new bool[3];
		// Each press is one frame of 0.02 s plus a wait. The first press is at 0, the second at
		// 0.02 + 0.58 = 0.6 s, and the third at 0.6 + 0.02 + 0.48 = 1.1 s. The tongue must be
		// hidden again after every wait.
		for (int press = 0; press < 3; press++) {
			Input.buttonsDown.Add("Fire1");
			Application.Frame();
			shown[press] = tongue.activeSelf;
			Application.Run(press == 1 ? 0.48f : 0.58f);
			Assert.False(tongue.activeSelf);
		}
		Assert.Equal(new[] { true, false, true }, shown);
	}

	[Fact]
	public void SimpleMovementMovesByItsNamedAxesAndFiresFacingOnlyAroundIdle() {
		EmptyScene();
		GameObject mover = new GameObject("Mover");
		Animator animator = mover.AddComponent<Animator>();
		mover.AddComponent<Rigidbody2D>();
		SimpleMovement movement = mover.AddComponent<SimpleMovement>();
		// Only the axes named here are read, so "X" and "Y" move the object while "Horizontal" is
		// left alone.
		movement.joystickXValue = "X";
		movement.joystickYValue = "Y";
		Input.axes["X"] = 1f;
		Application.Frame();
		// A single frame at X = 1 moves the object 150 units.
		Assert.Equal(new Vector3(150, 0), mover.transform.position);
		movement.AnimIdleIn();
		Application.Frame();
		movement.AnimIdleOut();
		Input.axes["X"] = 0f;
		Input.axes["Y"] = 1f;
		Application.Run(0.04f);
		Input.axes["Y"] = 0f;
		Application.Frame();
		// The trace has three parts. The idle frame with X still at 1 adds another 150 to x but no
		// trigger. The 0.04 s at Y = 1 are two frames of 150 each, giving y 300 and "Back". The
		// last frame, with both axes at 0, fires "ToIdle".
		Assert.Equal(new[] { "Right", "Back", "ToIdle" }, animator.triggers);
		Assert.Equal(new Vector3(300, 300), mover.transform.position);
	}

	[Fact]
	public void ControllerTestMovesByTheAxesAtEightUnitsASecond() {
		EmptyScene();
		GameObject mover = new GameObject("Mover");
		mover.AddComponent<ControllerTest>();
		Input.axes["Horizontal"] = 1f;
		Input.axes["Vertical"] = -0.5f;
		Application.Run(1f);
		// One second at (1, -0.5) times 8 units a second gives (8, -4).
		Assert.Equal(8f, mover.transform.position.x, 3);
		Assert.Equal(-4f, mover.transform.position.y, 3);
	}

	[Fact]
	public void FlipitMirrorsTheObject() {
		EmptyScene();
		SpriteFlipper flipper = new GameObject("Sprite").AddComponent<SpriteFlipper>();
		flipper.Flipit();
		// The scale starts at (1, 1, 1), so only the x sign changes.
		Assert.Equal(new Vector3(-1, 1, 1), flipper.transform.localScale);
	}

	[Fact]
	public void BothAdControllersOpenTheAdPluginsJavaObjectOnAwake() {
		EmptyScene();
		// AddComponent is generic, so reflection builds AddComponent<T> for each controller type.
		// The object is added inactive and then activated so that Awake runs on activation. The
		// private static field jo is also read by reflection.
		foreach (System.Type controller in new[] { typeof(AdsController), typeof(PlayAdController) }) {
			GameObject ads = new GameObject("Ads");
			ads.SetActive(false);
			typeof(GameObject).GetMethod("AddComponent", System.Type.EmptyTypes).MakeGenericMethod(controller).Invoke(ads, null);
			ads.SetActive(true);
			AndroidJavaObject plugin = (AndroidJavaObject)controller.GetField("jo", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null);
			Assert.Equal("com.example.googleplayplugin.playads", plugin.className);
		}
	}
}
