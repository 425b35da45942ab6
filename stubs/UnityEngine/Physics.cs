/*
 * Stand-in for the Unity engine, not the engine itself: 2D physics kept plain. Bodies move by
 * their velocity with no gravity and no collision response; box colliders that begin to overlap get
 * the trigger or collision messages; a ray with no direction finds the collider at its origin.
 */
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine {

	public class Rigidbody2D : Component {
		public Vector2 velocity;
	}

	public abstract class Collider2D : Behaviour {
		public bool isTrigger;

		public Rigidbody2D attachedRigidbody { get { return GetComponent<Rigidbody2D>(); } }

		internal abstract Rect Bounds();

		public bool OverlapPoint(Vector2 point) {
			return Bounds().Contains(point);
		}
	}

	/// <summary>
	/// A box of size about the object's position moved by offset, both scaled by the object.
	/// </summary>
	public class BoxCollider2D : Collider2D {
		public Vector2 size = new Vector2(1, 1);
		public Vector2 offset;

		internal override Rect Bounds() {
			Vector3 scale = transform.localScale;
			float width = size.x * Mathf.Abs(scale.x), height = size.y * Mathf.Abs(scale.y);
			return new Rect(transform.position.x + offset.x * scale.x - width / 2, transform.position.y + offset.y * scale.y - height / 2, width, height);
		}
	}

	public class Collision2D {
		public readonly Collider2D collider;

		internal Collision2D(Collider2D collider) {
			this.collider = collider;
		}

		public GameObject gameObject { get { return collider.gameObject; } }
	}

	public struct RaycastHit2D {
		public Collider2D collider;

		public Transform transform { get { return collider.transform; } }

		public static implicit operator bool(RaycastHit2D hit) { return hit.collider != null; }
	}

	public static class Physics2D {
		static HashSet<(Collider2D, Collider2D)> touching = new HashSet<(Collider2D, Collider2D)>();

		/// <summary>
		/// Only the zero direction that the scripts use: the first collider at the origin.
		/// </summary>
		public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance) {
			return new RaycastHit2D { collider = Colliders().FirstOrDefault(c => c.OverlapPoint(origin)) };
		}

		static Collider2D[] Colliders() {
			return Object.FindObjectsOfType<Collider2D>().Where(c => c.enabled).ToArray();
		}

		// One fixed step: moves the bodies, then sends the messages for pairs that began to overlap.
		internal static void Step() {
			foreach (Rigidbody2D body in Object.FindObjectsOfType<Rigidbody2D>()) {
				body.transform.position += (Vector3)(body.velocity * Time.fixedDeltaTime);
			}
			Collider2D[] colliders = Colliders();
			Rect[] bounds = colliders.Select(c => c.Bounds()).ToArray();
			bool[] moving = colliders.Select(c => c.attachedRigidbody != null).ToArray();
			HashSet<(Collider2D, Collider2D)> now = new HashSet<(Collider2D, Collider2D)>();
			List<(Collider2D, Collider2D)> began = new List<(Collider2D, Collider2D)>();
			for (int i = 0; i < colliders.Length; i++) {
				if (!moving[i]) { continue; }
				for (int j = 0; j < colliders.Length; j++) {
					Collider2D a = colliders[i], b = colliders[j];
					if (a.gameObject == b.gameObject || (j < i && moving[j]) || !bounds[i].Overlaps(bounds[j])) { continue; }
					now.Add((a, b));
					if (!touching.Contains((a, b))) { began.Add((a, b)); }
				}
			}
			touching = now;
			foreach ((Collider2D a, Collider2D b) in began) {
				if (a.isTrigger || b.isTrigger) {
					a.gameObject.Send("OnTriggerEnter2D", b);
					b.gameObject.Send("OnTriggerEnter2D", a);
				} else {
					a.gameObject.Send("OnCollisionEnter2D", new Collision2D(b));
					b.gameObject.Send("OnCollisionEnter2D", new Collision2D(a));
				}
			}
		}
	}

	public struct LayerMask {
		/// <summary>
		/// For the host: the project's layer names, by layer number.
		/// </summary>
		public static readonly string[] names = new string[32];

		public static int NameToLayer(string layerName) {
			return System.Array.IndexOf(names, layerName);
		}
	}
}
