// Stand-in for Unity's physics (UnityEngine): gravity, forces and turning on free top bodies, push-out from static
// solid ground, trigger messages and raycasts against world boxes.
using System.Collections.Generic;

namespace UnityEngine {

	public enum ForceMode { Force, Acceleration }

	public enum RigidbodyConstraints { None = 0, FreezeAll = 126 }

	public class Rigidbody : Component {
		public Vector3 velocity, angularVelocity;
		public float mass = 1;
		public RigidbodyConstraints constraints;
		public Vector3 position { get { return transform.position; } }

		/// <summary>Applied over one physics step: a force as F/m, an acceleration as it is.</summary>
		public void AddForce(Vector3 force, ForceMode mode = ForceMode.Force) {
			// Velocity changes at the call rather than in the next physics step as in Unity, and
			// only Force and Acceleration exist.
			velocity += (mode == ForceMode.Force ? force / mass : force) * Time.fixedDeltaTime;
		}
	}

	public abstract class Collider : Component {
		public bool isTrigger;
		/// <summary>The world box around the turned collider.</summary>
		public abstract Bounds bounds { get; }
	}

	public class BoxCollider : Collider {
		public Vector3 center, size = Vector3.one;
		public override Bounds bounds {
			get {
				Quaternion r = transform.rotation;
				Vector3 a = r * new Vector3(size.x / 2, 0, 0), b = r * new Vector3(0, size.y / 2, 0), c = r * new Vector3(0, 0, size.z / 2);
				Vector3 extents = new Vector3(Mathf.Abs(a.x) + Mathf.Abs(b.x) + Mathf.Abs(c.x), Mathf.Abs(a.y) + Mathf.Abs(b.y) + Mathf.Abs(c.y), Mathf.Abs(a.z) + Mathf.Abs(b.z) + Mathf.Abs(c.z));
				// The object's scale is left out of the box, unlike Unity, where the collider
				// grows with the transform's scale.
				return new Bounds(transform.position + r * center, extents * 2);
			}
		}
	}

	public class SphereCollider : Collider {
		public float radius = 0.5f;
		public override Bounds bounds { get { return new Bounds(transform.position, Vector3.one * radius * 2); } }
	}

	public static class Physics {
		static Vector3 gravity = new Vector3(0, -9.81f, 0);
		static HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();

		static List<T> all<T>() where T : Component {
			var list = new List<T>();
			foreach (GameObject g in Engine.objects.ToArray()) {
				if (!g.activeInHierarchy) continue;
				foreach (Component c in g.components) if (c is T t) list.Add(t);
			}
			return list;
		}

		/// <summary>The outermost Rigidbody that the component's object is in, or null for a static one.</summary>
		static Rigidbody body(Component c) {
			Rigidbody top = null;
			for (Transform t = c.transform; t != null; t = t.parent) top = t.GetComponent<Rigidbody>() ?? top;
			return top;
		}

		internal static void step() {
			float dt = Time.fixedDeltaTime;
			List<Collider> colliders = all<Collider>();
			List<Rigidbody> owners = colliders.ConvertAll(c => body(c));
			foreach (Rigidbody rb in all<Rigidbody>()) {
				if (body(rb) != rb || rb.constraints == RigidbodyConstraints.FreezeAll) continue;
				Transform t = rb.transform;
				rb.velocity += gravity * dt;
				t.position += rb.velocity * dt;
				float turn = rb.angularVelocity.magnitude * dt * Mathf.Rad2Deg;
				if (turn > 0) t.rotation = Quaternion.AngleAxis(turn, rb.angularVelocity) * t.rotation;
				for (int i = 0; i < colliders.Count; i++) {
					if (colliders[i].isTrigger || owners[i] != rb) continue;
					for (int j = 0; j < colliders.Count; j++) {
						if (colliders[j].isTrigger || owners[j] != null) continue;
						Bounds a = colliders[i].bounds, b = colliders[j].bounds;
						if (!a.Intersects(b)) continue;
						t.position += new Vector3(0, b.max.y - a.min.y, 0);
						if (rb.velocity.y < 0) rb.velocity = new Vector3(rb.velocity.x, 0, rb.velocity.z);
					}
				}
			}
			// Only enter and stay are sent: a pair that stops overlapping gets no OnTriggerExit,
			// unlike Unity.
			var now = new HashSet<(Collider, Collider)>();
			for (int i = 0; i < colliders.Count; i++) {
				for (int j = i + 1; j < colliders.Count; j++) {
					Collider a = colliders[i], b = colliders[j];
					if (owners[i] == owners[j] || !(a.isTrigger || b.isTrigger) || !a.bounds.Intersects(b.bounds)) continue;
					now.Add((a, b));
					string message = touching.Contains((a, b)) ? "OnTriggerStay" : "OnTriggerEnter";
					send(a, message, b);
					send(b, message, a);
				}
			}
			touching = now;
		}

		static void send(Collider to, string message, Collider other) {
			foreach (Component c in to.gameObject.components.ToArray()) {
				if (c is MonoBehaviour b && b.awoken && !b.destroyed) Engine.call(b, message, other);
			}
		}

		/// <summary>The nearest solid collider along the ray that does not hold its start.</summary>
		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hit, float maxDistance = Mathf.Infinity) {
			hit = new RaycastHit();
			Ray ray = new Ray(origin, direction);
			foreach (Collider c in all<Collider>()) {
				Bounds b = c.bounds;
				// Boxes are tested rather than collider shapes, and triggers are always skipped,
				// where Unity hits them by default.
				if (!c.isTrigger && !b.Contains(origin) && b.IntersectRay(ray, out float d) && d <= maxDistance && (hit.collider == null || d < hit.distance)) {
					hit.collider = c;
					hit.distance = d;
				}
			}
			return hit.collider != null;
		}

		public static bool Raycast(Ray ray, out RaycastHit hit) { return Raycast(ray.origin, ray.direction, out hit); }
	}
}
