// Stand-in for the Unity engine, written for this project from the scripts' calls (not Unity's code):
// objects, game objects, components and the transform hierarchy.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine {

	public class Object {
		string ownName;
		internal bool destroyed;

		public virtual string name { get { return ownName; } set { ownName = value; } }

		// A destroyed object counts as null and as false.
		public static implicit operator bool (Object o) { return !ReferenceEquals(o, null) && !o.destroyed; }
		public static bool operator == (Object a, Object b) { return a ? ReferenceEquals(a, b) : !b; }
		public static bool operator != (Object a, Object b) { return !(a == b); }
		public override bool Equals (object other) { return ReferenceEquals(this, other); }
		public override int GetHashCode () { return base.GetHashCode(); }

		/// <summary>
		/// Only a GameObject can be copied in this stub (any other Object fails the cast), and the
		/// copy is always made active; Unity clones any Object and gives a GameObject's copy its
		/// original's active state.
		/// </summary>
		public static Object Instantiate (Object original) { return Engine.Clone((GameObject)original); }
		// The object goes at the end of the frame.
		public static void Destroy (Object o) { Engine.doomed.Add((GameObject)o); }
		/// <summary>
		/// A component passed here or to Destroy fails the cast in this stub, whereas Unity
		/// destroys just that component.
		/// </summary>
		public static void DestroyImmediate (Object o) { Engine.Remove((GameObject)o); }
	}

	public class GameObject : Object {
		internal List<Component> components = new List<Component>();
		internal bool active = true;
		public int layer;
		public string tag = "Untagged";
		public Transform transform { get; private set; }

		public GameObject (string name) {
			this.name = name;
			transform = new Transform();
			transform.gameObject = this;
			components.Add(transform);
			Engine.objects.Add(this);
		}

		public bool activeSelf { get { return active; } }
		public bool activeInHierarchy { get { return active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); } }

		/// <summary>
		/// Switching on only runs Awake for scripts that have not had it yet; Unity also calls
		/// OnEnable and OnDisable, which this stub never does.
		/// </summary>
		public void SetActive (bool value) {
			active = value;
			if (value) {
				Engine.Awaken(this);
			}
		}

		// A RectTransform takes the place of the Transform; add it before the object gets a parent or children.
		public T AddComponent<T> () where T : Component, new () {
			T c = new T();
			c.gameObject = this;
			if (c is Transform) {
				transform = c as Transform;
				components[0] = c;
			} else {
				components.Add(c);
			}
			return c;
		}

		public T GetComponent<T> () where T : Component {
			foreach (Component c in components) {
				if (c is T) {
					return (T)c;
				}
			}
			return null;
		}

		public T GetComponentInChildren<T> () where T : Component {
			T found = GetComponent<T>();
			for (int i = 0; found == null && i < transform.childCount; i++) {
				found = transform.GetChild(i).gameObject.GetComponentInChildren<T>();
			}
			return found;
		}

		public Rigidbody2D rigidbody2D { get { return GetComponent<Rigidbody2D>(); } }
		public AudioSource audio { get { return GetComponent<AudioSource>(); } }
		public Renderer renderer { get { return GetComponent<Renderer>(); } }

		// Active objects only.
		public static GameObject Find (string name) {
			// Matches the whole name only; Unity's Find also reads a name containing '/' as a path
			// through the hierarchy.
			return Engine.objects.Find(g => g.name == name && g.activeInHierarchy);
		}

		public static GameObject FindGameObjectWithTag (string tag) {
			return Engine.objects.Find(g => g.tag == tag && g.activeInHierarchy);
		}
	}

	public class Component : Object {
		public GameObject gameObject { get; internal set; }
		public Transform transform { get { return gameObject.transform; } }
		public override string name { get { return gameObject.name; } set { gameObject.name = value; } }
		public T GetComponent<T> () where T : Component { return gameObject.GetComponent<T>(); }
		public Rigidbody2D rigidbody2D { get { return gameObject.rigidbody2D; } }
		public AudioSource audio { get { return gameObject.audio; } }
	}

	public class Behaviour : Component {
		public bool enabled = true;
	}

	public class MonoBehaviour : Behaviour {
		internal bool awoken, started;

		// Runs the routine at once up to its first yield; the engine resumes it each frame.
		public void StartCoroutine (IEnumerator routine) { Engine.StartCoroutine(this, routine); }

		// Runs the method of that name as a routine that StopCoroutine can stop by the name.
		public void StartCoroutine (string methodName) { Engine.StartCoroutine(this, methodName); }

		// Stops only this script's routines that were started by that name.
		public void StopCoroutine (string methodName) { Engine.StopCoroutine(this, methodName); }

		public void InvokeRepeating (string methodName, float time, float repeatRate) {
			Engine.InvokeRepeating(this, methodName, time, repeatRate);
		}
	}

	[AttributeUsage(AttributeTargets.Class)]
	public class AddComponentMenu : Attribute {
		public AddComponentMenu (string menuName) { }
	}

	public class Transform : Component {
		Transform parentTransform;
		List<Transform> children = new List<Transform>();
		public Vector3 localPosition;
		public Quaternion localRotation = Quaternion.identity;
		public Vector3 localScale = new Vector3(1, 1, 1);

		public Transform parent { get { return parentTransform; } }
		public int childCount { get { return children.Count; } }
		public Transform GetChild (int index) { return children[index]; }

		public void SetParent (Transform newParent, bool worldPositionStays) {
			Vector3 world = position;
			if (parentTransform != null) {
				parentTransform.children.Remove(this);
			}
			parentTransform = newParent;
			if (newParent != null) {
				newParent.children.Add(this);
			}
			if (worldPositionStays) {
				position = world;
			}
		}

		public void SetAsLastSibling () {
			if (parentTransform != null) {
				parentTransform.children.Remove(this);
				parentTransform.children.Add(this);
			}
		}

		public Vector3 position {
			get { return parentTransform == null ? localPosition : parentTransform.ToWorld(localPosition); }
			set { localPosition = parentTransform == null ? value : parentTransform.ToLocal(value); }
		}

		internal Vector3 lossyScale {
			get { return parentTransform == null ? localScale : Vector3.Scale(parentTransform.lossyScale, localScale); }
		}

		Vector3 ToWorld (Vector3 point) {
			Vector3 p = localPosition + localRotation * Vector3.Scale(localScale, point);
			return parentTransform == null ? p : parentTransform.ToWorld(p);
		}

		Vector3 ToLocal (Vector3 world) {
			Vector3 p = Quaternion.Inverse(localRotation) * ((parentTransform == null ? world : parentTransform.ToLocal(world)) - localPosition);
			return new Vector3(p.x / localScale.x, p.y / localScale.y, p.z / localScale.z);
		}

		public void Rotate (float x, float y, float z) { localRotation = localRotation * Quaternion.Euler(x, y, z); }
		public void Rotate (Vector3 eulers) { Rotate(eulers.x, eulers.y, eulers.z); }
		// Moves along the object's own axes.
		public void Translate (float x, float y, float z) { position = position + localRotation * new Vector3(x, y, z); }
	}

	public class RectTransform : Transform {
		public Vector2 offsetMin, offsetMax;
	}
}
