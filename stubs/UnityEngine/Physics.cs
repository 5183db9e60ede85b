// Stand-in for the Unity engine, written for this project from the scripts' calls (not Unity's code):
// plain 2D physics: gravity, velocity and forces, circles held out of fixed colliders, and queries by layer.
using System.Collections.Generic;

namespace UnityEngine {

	public enum ForceMode2D { Force, Impulse }

	public class Rigidbody2D : Component {
		public Vector2 velocity;
		public float mass = 1;
		public float gravityScale = 1;
		public bool isKinematic;
		internal bool sleeping;

		public void AddForce (Vector2 force) { AddForce(force, ForceMode2D.Force); }
		// A force acts for one fixed step of 0.02 s.
		public void AddForce (Vector2 force, ForceMode2D mode) { velocity = velocity + force / mass * (mode == ForceMode2D.Force ? 0.02f : 1f); }
		public void Sleep () { sleeping = true; }
		public void WakeUp () { sleeping = false; }
	}

	public abstract class Collider2D : Behaviour {
		// The point of the collider nearest to p (p itself when inside).
		internal abstract Vector2 Closest (Vector2 p);
		internal float Distance (Vector2 p) { return (p - Closest(p)).magnitude; }
	}

	public class CircleCollider2D : Collider2D {
		public float radius = 0.5f;
		internal float worldRadius { get { Vector3 s = transform.lossyScale; return radius * System.Math.Max(System.Math.Abs(s.x), System.Math.Abs(s.y)); } }
		internal override Vector2 Closest (Vector2 p) {
			Vector2 c = transform.position;
			float d = Vector2.Distance(p, c);
			return d <= worldRadius ? p : c + (p - c) * (worldRadius / d);
		}
	}

	// Axis-aligned, centred on the object.
	public class BoxCollider2D : Collider2D {
		public Vector2 size = new Vector2(1, 1);
		internal override Vector2 Closest (Vector2 p) {
			Vector2 c = transform.position;
			Vector3 s = transform.lossyScale;
			float hx = System.Math.Abs(size.x * s.x) / 2, hy = System.Math.Abs(size.y * s.y) / 2;
			return new Vector2(Mathf.Clamp(p.x, c.x - hx, c.x + hx), Mathf.Clamp(p.y, c.y - hy, c.y + hy));
		}
	}

	public struct RaycastHit2D {
		public Collider2D collider;
		public static implicit operator bool (RaycastHit2D hit) { return hit.collider != null; }
	}

	public struct LayerMask {
		public int value;
		static readonly string[] names = { "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI", "", "", "Player", "Deadly" };
		public static implicit operator LayerMask (int value) { return new LayerMask { value = value }; }
		public static int NameToLayer (string name) { return System.Array.IndexOf(names, name); }
	}

	public static class Physics2D {
		// The farthest a body moves in one step; its velocity is cut to match.
		public static float maxTranslationSpeed = 100;

		public static Collider2D OverlapCircle (Vector2 point, float radius, int layerMask) {
			foreach (Collider2D c in Colliders(layerMask)) {
				if (c.Distance(point) <= radius) {
					return c;
				}
			}
			return null;
		}

		public static RaycastHit2D Raycast (Vector2 origin, Vector2 direction, float distance, int layerMask) {
			RaycastHit2D hit = new RaycastHit2D();
			foreach (Collider2D c in Colliders(layerMask)) {
				// Steps along the ray by the distance to the collider until it touches or passes the end.
				float t = 0;
				for (int i = 0; i < 100 && t <= distance; i++) {
					float d = c.Distance(origin + direction * t);
					if (d < 1e-4f) {
						distance = t;
						hit.collider = c;
						break;
					}
					t += d;
				}
			}
			return hit;
		}

		static List<Collider2D> Colliders (int layerMask) {
			List<Collider2D> list = new List<Collider2D>();
			foreach (GameObject g in Engine.objects) {
				if ((layerMask & (1 << g.layer)) != 0 && g.activeInHierarchy) {
					foreach (Component c in g.components) {
						if (c is Collider2D && ((Collider2D)c).enabled) {
							list.Add((Collider2D)c);
						}
					}
				}
			}
			return list;
		}

		// After the fixed updates of a step: gravity, motion, and circles pushed out of the fixed
		// colliders on Default, losing the velocity that goes into them.
		internal static void Step () {
			List<Collider2D> fixedColliders = Colliders(1).FindAll(c => c.rigidbody2D == null);
			foreach (GameObject g in Engine.objects) {
				Rigidbody2D body = g.rigidbody2D;
				if (body == null || body.isKinematic || body.sleeping || !g.activeInHierarchy) {
					continue;
				}
				body.velocity.y -= 9.81f * body.gravityScale * 0.02f;
				float move = body.velocity.magnitude * 0.02f;
				if (move > maxTranslationSpeed) {
					body.velocity = body.velocity * (maxTranslationSpeed / move);
				}
				g.transform.position = g.transform.position + (Vector3)(body.velocity * 0.02f);
				CircleCollider2D circle = g.GetComponent<CircleCollider2D>();
				if (circle == null) {
					continue;
				}
				foreach (Collider2D c in fixedColliders) {
					Vector2 centre = g.transform.position;
					Vector2 away = centre - c.Closest(centre);
					float d = away.magnitude;
					if (d > 0 && d < circle.worldRadius) {
						Vector2 normal = away / d;
						g.transform.position = g.transform.position + (Vector3)(normal * (circle.worldRadius - d));
						float into = body.velocity.x * normal.x + body.velocity.y * normal.y;
						if (into < 0) {
							body.velocity = body.velocity - normal * into;
						}
					}
				}
			}
		}
	}
}
