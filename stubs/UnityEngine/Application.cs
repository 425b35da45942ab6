/*
 * Stand-in for the Unity engine, not the engine itself: the frame loop, level loading, time, the
 * screen and the input device. The host (example/) registers the level loaders, sets the device's
 * input and runs frames; everything else is what the scripts call.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine {

	public static class Application {
		internal static readonly List<GameObject> objects = new List<GameObject>();
		internal static readonly List<(Object target, float time)> destroys = new List<(Object target, float time)>();
		internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
		static string levelToLoad;
		static GameObject pointed;

		/// <summary>
		/// For the host: what builds each level's objects, by the level's name.
		/// </summary>
		public static readonly Dictionary<string, Action> levelLoaders = new Dictionary<string, Action>();

		/// <summary>
		/// At the end of the frame, destroys every root object not kept by DontDestroyOnLoad and
		/// runs the level's loader.
		/// </summary>
		public static void LoadLevel(string name) {
			levelToLoad = name;
		}

		/// <summary>
		/// For the host: runs frames until that much time has passed, calling afterEachFrame after each.
		/// </summary>
		public static void Run(float seconds, Action afterEachFrame = null) {
			for (int frames = Mathf.RoundToInt(seconds / Time.deltaTime); frames > 0; frames--) {
				Frame();
				afterEachFrame?.Invoke();
			}
		}

		/// <summary>
		/// For the host: one frame. Start, FixedUpdate, the physics step, pointer messages, Update,
		/// coroutines, OnGUI, then the frame's destroys and level load.
		/// </summary>
		public static void Frame() {
			Time.frameCount++;
			MonoBehaviour[] behaviours = objects.SelectMany(o => o.components).OfType<MonoBehaviour>().ToArray();
			foreach (MonoBehaviour behaviour in behaviours) {
				if (!behaviour.started && behaviour.isActiveAndEnabled) {
					behaviour.started = true;
					behaviour.Send("Start");
				}
			}
			Call(behaviours, "FixedUpdate");
			Physics2D.Step();
			Camera camera = Camera.main;
			Collider2D over = camera == null ? null : Physics2D.Raycast(camera.ScreenToWorldPoint(Input.mousePosition), Vector2.zero, 0f).collider;
			if (over?.gameObject != pointed) {
				pointed?.Send("OnMouseExit");
				pointed = over?.gameObject;
				pointed?.Send("OnMouseEnter");
			}
			Call(behaviours, "Update");
			foreach (Coroutine coroutine in coroutines.ToArray()) {
				if (coroutine.Ended || (coroutine.Due && !coroutine.Step())) { coroutines.Remove(coroutine); }
			}
			GUI.drawn.Clear();
			Call(behaviours, "OnGUI");

			Predicate<(Object target, float time)> due = d => d.time <= Time.time + 0.0001f;
			foreach ((Object target, float time) destroy in destroys.FindAll(due)) {
				if (!destroy.target.destroyed) { Object.DestroyNow(destroy.target); }
			}
			destroys.RemoveAll(due);
			if (levelToLoad != null) {
				string level = levelToLoad;
				levelToLoad = null;
				foreach (GameObject root in objects.Where(o => o.transform.parent == null && !o.kept).ToArray()) {
					Object.DestroyNow(root);
				}
				levelLoaders[level]();
			}
			Input.buttonsDown.Clear();
			for (int i = 0; i < Input.touches.Count; i++) {
				Input.touches[i] = new Touch { position = Input.touches[i].position, phase = TouchPhase.Stationary };
			}
		}

		static void Call(MonoBehaviour[] behaviours, string message) {
			foreach (MonoBehaviour behaviour in behaviours) {
				if (behaviour.started && behaviour.isActiveAndEnabled) { behaviour.Send(message); }
			}
		}

		/// <summary>
		/// For the host: destroys every object, kept or not, and clears the input and what was drawn.
		/// </summary>
		public static void Clear() {
			foreach (GameObject root in objects.Where(o => o.transform.parent == null).ToArray()) {
				Object.DestroyNow(root);
			}
			destroys.Clear();
			coroutines.Clear();
			levelToLoad = null;
			pointed = null;
			Input.axes.Clear();
			Input.buttonsDown.Clear();
			Input.touches.Clear();
			GUI.drawn.Clear();
		}
	}

	/// <summary>
	/// Every frame lasts 0.02 s, the fixed step too.
	/// </summary>
	public static class Time {
		public static int frameCount { get; internal set; }
		public static float deltaTime { get { return 0.02f; } }
		public static float fixedDeltaTime { get { return deltaTime; } }
		public static float time { get { return frameCount * deltaTime; } }
	}

	public static class Screen {
		public static int width { get { return 1280; } }
		public static int height { get { return 720; } }
	}

	/// <summary>
	/// The device's state, which the host sets: axes, buttons pressed this frame, touches (they
	/// begin in the frame they are added) and the pointer.
	/// </summary>
	public static class Input {
		public static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
		public static readonly HashSet<string> buttonsDown = new HashSet<string>();
		public static readonly List<Touch> touches = new List<Touch>();
		public static Vector3 mousePosition;

		public static int touchCount { get { return touches.Count; } }

		public static float GetAxis(string axisName) {
			float value;
			axes.TryGetValue(axisName, out value);
			return value;
		}

		public static bool GetButtonDown(string buttonName) {
			return buttonsDown.Contains(buttonName);
		}

		public static Touch GetTouch(int index) {
			return touches[index];
		}
	}

	public struct Touch {
		public Vector2 position;
		public TouchPhase phase;
	}

	public enum TouchPhase {
		Began,
		Stationary
	}

	public static class Random {
		static readonly System.Random generator = new System.Random();

		/// <summary>
		/// An integer from min up to, not including, max.
		/// </summary>
		public static int Range(int min, int max) {
			return generator.Next(min, max);
		}
	}
}
