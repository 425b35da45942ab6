/*
 * Stand-in for the Unity engine, not the engine itself: the camera, and plain stand-ins for the
 * renderer, the animator, particles, sound, immediate-mode GUI and the Android plugin bridge. None
 * of them draws, animates or plays: they keep what the scripts gave them, and GUI records what each
 * frame draws so that the host can show it.
 */
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine {

	/// <summary>
	/// Orthographic: orthographicSize world units from the screen's centre to its top edge.
	/// </summary>
	public class Camera : Behaviour {
		public float orthographicSize = 5f;

		/// <summary>
		/// The enabled camera tagged "MainCamera".
		/// </summary>
		public static Camera main {
			get { return FindObjectsOfType<Camera>().FirstOrDefault(c => c.enabled && c.tag == "MainCamera"); }
		}

		float PixelsPerUnit { get { return Screen.height / (2f * orthographicSize); } }

		public Vector3 ScreenToWorldPoint(Vector3 position) {
			Vector3 centre = transform.position;
			return new Vector3(centre.x + (position.x - Screen.width / 2f) / PixelsPerUnit, centre.y + (position.y - Screen.height / 2f) / PixelsPerUnit, centre.z + position.z);
		}

		public Vector3 WorldToScreenPoint(Vector3 position) {
			Vector3 centre = transform.position;
			return new Vector3(Screen.width / 2f + (position.x - centre.x) * PixelsPerUnit, Screen.height / 2f + (position.y - centre.y) * PixelsPerUnit, position.z - centre.z);
		}
	}

	public class Renderer : Component {
		public bool enabled = true;
	}

	public class SpriteRenderer : Renderer {
		public Color color = Color.white;
		public Sprite sprite;
	}

	/// <summary>
	/// Missing art: a blank placeholder with a name.
	/// </summary>
	public class Sprite : Object {
	}

	public class Animator : Behaviour {
		readonly Dictionary<string, bool> bools = new Dictionary<string, bool>();

		/// <summary>
		/// For the host: every trigger set, in order.
		/// </summary>
		public readonly List<string> triggers = new List<string>();

		public void SetBool(string name, bool value) {
			bools[name] = value;
		}

		public bool GetBool(string name) {
			bool value;
			bools.TryGetValue(name, out value);
			return value;
		}

		public void SetTrigger(string name) {
			triggers.Add(name);
		}
	}

	public class ParticleSystem : Component {
		public bool loop = true;
		public float duration = 1f;
		public bool isPlaying;

		public void Play() {
			isPlaying = true;
		}
	}

	public class GUIText : Behaviour {
		public string text = string.Empty;
	}

	public class AudioClip : Object {
	}

	public class AudioSource : Behaviour {
		/// <summary>
		/// For the host: every clip played, in order.
		/// </summary>
		public static readonly List<AudioClip> played = new List<AudioClip>();

		public static void PlayClipAtPoint(AudioClip clip, Vector3 position) {
			played.Add(clip);
		}
	}

	/// <summary>
	/// A texture that keeps its pixels.
	/// </summary>
	public class Texture2D : Object {
		readonly int width;
		readonly Color[] pixels;

		public Texture2D(int width, int height) {
			this.width = width;
			pixels = new Color[width * height];
		}

		public void SetPixel(int x, int y, Color color) {
			pixels[y * width + x] = color;
		}

		public Color GetPixel(int x, int y) {
			return pixels[y * width + x];
		}

		public void Apply() {
		}
	}

	public enum FontStyle {
		Normal,
		Italic
	}

	public class GUIStyleState {
		public Texture2D background;
		public Color textColor;
	}

	public class GUIStyle {
		public int fontSize;
		public FontStyle fontStyle;
		public GUIStyleState normal = new GUIStyleState();
	}

	public class GUIContent {
		public string text;

		public GUIContent(string text) {
			this.text = text;
		}
	}

	/// <summary>
	/// Immediate-mode GUI in screen pixels, y running down from the top.
	/// </summary>
	public static class GUI {
		static readonly Stack<Vector2> groups = new Stack<Vector2>();
		static Vector2 origin;

		/// <summary>
		/// For the host: what this frame drew, with its screen rect and colour (a box's is the colour
		/// of its background).
		/// </summary>
		public static readonly List<(Rect rect, string text, Color color)> drawn = new List<(Rect rect, string text, Color color)>();

		static Rect Place(Rect position, string text, Color color) {
			Rect rect = new Rect(origin.x + position.x, origin.y + position.y, position.width, position.height);
			drawn.Add((rect, text, color));
			return rect;
		}

		public static void Label(Rect position, string text, GUIStyle style) {
			Place(position, text, style.normal.textColor);
		}

		/// <summary>
		/// True when a touch that began this frame lies in it.
		/// </summary>
		public static bool Button(Rect position, string text) {
			Rect rect = Place(position, text, Color.white);
			return Input.touches.Any(t => t.phase == TouchPhase.Began && rect.Contains(new Vector2(t.position.x, Screen.height - t.position.y)));
		}

		public static void Box(Rect position, GUIContent content, GUIStyle style) {
			Place(position, content.text, style.normal.background.GetPixel(0, 0));
		}

		public static void BeginGroup(Rect position) {
			groups.Push(origin);
			origin = new Vector2(origin.x + position.x, origin.y + position.y);
		}

		public static void EndGroup() {
			origin = groups.Pop();
		}
	}

	/// <summary>
	/// The bridge to an Android plugin's Java object. The ad plugin it names is an Android ad
	/// service that does not exist here: no Java runs, and the object keeps the class it names.
	/// </summary>
	public class AndroidJavaObject {
		public readonly string className;

		public AndroidJavaObject(string className, params object[] args) {
			this.className = className;
		}
	}
}
