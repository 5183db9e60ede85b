// Stand-in for the Unity engine, written for this project from the scripts' calls (not Unity's code):
// the player loop that the host program drives one frame at a time, scene loading, time and coroutines.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine {

	// The host's side of the engine: it sets the scene builder, runs frames and reads the objects.
	public static class Engine {
		// Builds scene n in code when Application.LoadLevel(n) takes effect.
		public static Action<int> SceneBuilder;
		// Set by Application.Quit.
		public static bool Quitting;

		internal static List<GameObject> objects = new List<GameObject>();
		internal static List<GameObject> doomed = new List<GameObject>();
		internal static int pendingLevel = -1;
		internal static double time;
		static double fixedTime;
		static int frame;
		static List<Routine> routines = new List<Routine>();
		static List<Routine> repeats = new List<Routine>();
		static Dictionary<string, MethodInfo> methods = new Dictionary<string, MethodInfo>();

		class Routine {
			public MonoBehaviour owner;
			public IEnumerator body;
			public MethodInfo method;
			public double wake;
			public float rate;
			public int frame;
		}

		public static IEnumerable<GameObject> Objects { get { return objects.ToArray(); } }
		// A level is to be loaded at the end of this frame.
		public static bool Loading { get { return pendingLevel >= 0; } }

		// One frame of 1/60 s: Start, fixed steps of 0.02 s with physics, Update, coroutines, invokes,
		// LateUpdate, then the frame's destroys and level load.
		public static void Frame () {
			frame++;
			Input.NextFrame();
			double step = Time.timeScale / 60.0;
			Time.deltaTime = (float)step;
			time += step;
			AwakenAll();
			foreach (MonoBehaviour b in Behaviours(false)) {
				b.started = true;
				Call(b, "Start");
			}
			while (fixedTime + 0.02 <= time + 1e-9) {
				fixedTime += 0.02;
				foreach (MonoBehaviour b in Behaviours(true)) {
					Call(b, "FixedUpdate");
				}
				Physics2D.Step();
			}
			foreach (MonoBehaviour b in Behaviours(true)) {
				Call(b, "Update");
			}
			foreach (Routine r in routines.ToArray()) {
				if (!Alive(r)) {
					routines.Remove(r);
				} else if (r.frame < frame && r.wake <= time + 1e-9 && !Step(r)) {
					routines.Remove(r);
				}
			}
			foreach (Routine r in repeats.ToArray()) {
				if (!Alive(r)) {
					repeats.Remove(r);
				} else if (r.wake <= time + 1e-9) {
					r.wake += r.rate;
					Invoke(r.owner, r.method);
				}
			}
			foreach (MonoBehaviour b in Behaviours(true)) {
				Call(b, "LateUpdate");
			}
			foreach (GameObject g in doomed.ToArray()) {
				Remove(g);
			}
			doomed.Clear();
			if (pendingLevel >= 0) {
				Load();
			}
		}

		static void Load () {
			foreach (GameObject g in Objects) {
				Mark(g);
			}
			objects.Clear();
			routines.Clear();
			repeats.Clear();
			Application.loadedLevel = pendingLevel;
			pendingLevel = -1;
			SceneBuilder(Application.loadedLevel);
			AwakenAll();
		}

		// Awaken from each root, which reaches the children that are active.
		static void AwakenAll () {
			foreach (GameObject g in Objects) {
				if (g.transform.parent == null) {
					Awaken(g);
				}
			}
		}

		// Awake, once, for the components of an object that is active, and of its children.
		internal static void Awaken (GameObject g) {
			if (!g || !g.activeInHierarchy) {
				return;
			}
			foreach (Component c in g.components.ToArray()) {
				MonoBehaviour b = c as MonoBehaviour;
				if (b != null && !b.awoken) {
					b.awoken = true;
					Call(b, "Awake");
				}
			}
			for (int i = 0; i < g.transform.childCount; i++) {
				Awaken(g.transform.GetChild(i).gameObject);
			}
		}

		// The enabled scripts of active objects that have (or have not yet) had their Start.
		static List<MonoBehaviour> Behaviours (bool started) {
			List<MonoBehaviour> list = new List<MonoBehaviour>();
			foreach (GameObject g in objects) {
				if (g.activeInHierarchy) {
					foreach (Component c in g.components) {
						MonoBehaviour b = c as MonoBehaviour;
						if (b != null && b.awoken && b.enabled && b.started == started) {
							list.Add(b);
						}
					}
				}
			}
			return list;
		}

		// The script's method of that name, public or not, looked up once a type.
		static MethodInfo Method (MonoBehaviour b, string name) {
			string key = b.GetType().FullName + "." + name;
			MethodInfo m;
			if (!methods.TryGetValue(key, out m)) {
				m = methods[key] = b.GetType().GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			}
			return m;
		}

		static void Call (MonoBehaviour b, string name) {
			MethodInfo m = Method(b, name);
			if (m != null && b && b.gameObject.activeInHierarchy) {
				Invoke(b, m);
			}
		}

		// A script's error is printed and the game goes on, as in the engine.
		static void Invoke (MonoBehaviour b, MethodInfo m) {
			try {
				m.Invoke(b, null);
			} catch (TargetInvocationException e) {
				Report(e.InnerException);
			}
		}

		static void Report (Exception e) {
			Console.WriteLine("error: " + e.GetType().Name + ": " + e.Message);
		}

		static bool Alive (Routine r) {
			return r.owner && r.owner.gameObject.activeInHierarchy;
		}

		// A routine started by name keeps its method, so that StopCoroutine can find it.
		internal static void StartCoroutine (MonoBehaviour owner, IEnumerator body, MethodInfo method = null) {
			Routine r = new Routine { owner = owner, body = body, method = method };
			if (Step(r)) {
				routines.Add(r);
			}
		}

		internal static void StartCoroutine (MonoBehaviour owner, string name) {
			MethodInfo m = Method(owner, name);
			StartCoroutine(owner, (IEnumerator)m.Invoke(owner, null), m);
		}

		// A stopped routine loses its owner, so the frame drops it as it drops a dead one's.
		internal static void StopCoroutine (MonoBehaviour owner, string name) {
			foreach (Routine r in routines) {
				if (r.owner == owner && r.method != null && r.method.Name == name) {
					r.owner = null;
				}
			}
		}

		// Runs the routine to its next yield; false once it has ended.
		static bool Step (Routine r) {
			try {
				if (!r.body.MoveNext()) {
					return false;
				}
			} catch (Exception e) {
				Report(e);
				return false;
			}
			WaitForSeconds wait = r.body.Current as WaitForSeconds;
			r.wake = wait == null ? time : time + wait.seconds;
			r.frame = frame;
			return true;
		}

		internal static void InvokeRepeating (MonoBehaviour owner, string name, float delay, float rate) {
			MethodInfo m = Method(owner, name);
			repeats.Add(new Routine { owner = owner, method = m, wake = time + delay, rate = rate });
		}

		internal static void Remove (GameObject g) {
			if (!g) {
				return;
			}
			g.transform.SetParent(null, false);
			Mark(g);
		}

		static void Mark (GameObject g) {
			g.destroyed = true;
			objects.Remove(g);
			foreach (Component c in g.components) {
				c.destroyed = true;
			}
			for (int i = 0; i < g.transform.childCount; i++) {
				Mark(g.transform.GetChild(i).gameObject);
			}
		}

		// A copy with its children and its components' field values; references into the copied
		// hierarchy point at the copy. It is active and gets its Awake at once.
		internal static GameObject Clone (GameObject original) {
			Dictionary<Object, Object> map = new Dictionary<Object, Object>();
			GameObject copy = Copy(original, map);
			copy.name = original.name + "(Clone)";
			copy.active = true;
			foreach (KeyValuePair<Object, Object> pair in map) {
				if (pair.Key is Component && !(pair.Key is Transform)) {
					for (Type t = pair.Key.GetType(); t != typeof(MonoBehaviour) && t != typeof(Component); t = t.BaseType) {
						foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)) {
							object value = f.GetValue(pair.Key);
							Object mapped;
							if (value is Object && map.TryGetValue((Object)value, out mapped)) {
								value = mapped;
							}
							f.SetValue(pair.Value, value);
						}
					}
				}
			}
			Awaken(copy);
			return copy;
		}

		static GameObject Copy (GameObject original, Dictionary<Object, Object> map) {
			GameObject copy = new GameObject(original.name);
			copy.layer = original.layer;
			copy.tag = original.tag;
			copy.active = original.active;
			copy.transform.localPosition = original.transform.localPosition;
			copy.transform.localRotation = original.transform.localRotation;
			copy.transform.localScale = original.transform.localScale;
			map[original] = copy;
			map[original.transform] = copy.transform;
			foreach (Component c in original.components) {
				if (!(c is Transform)) {
					Component n = (Component)Activator.CreateInstance(c.GetType());
					n.gameObject = copy;
					copy.components.Add(n);
					map[c] = n;
				}
			}
			for (int i = 0; i < original.transform.childCount; i++) {
				Copy(original.transform.GetChild(i).gameObject, map).transform.SetParent(copy.transform, false);
			}
			return copy;
		}
	}

	public class WaitForSeconds {
		internal float seconds;
		public WaitForSeconds (float seconds) { this.seconds = seconds; }
	}

	public static class Time {
		// Scales every step of game time; at 0 no fixed step runs and no wait ends.
		public static float timeScale = 1;
		public static float deltaTime { get; internal set; }
	}

	public static class Application {
		public static int loadedLevel { get; internal set; }
		// Takes effect at the end of the frame: the scene's objects go and the host builds scene level.
		public static void LoadLevel (int level) { Engine.pendingLevel = level; }
		public static void Quit () { Engine.Quitting = true; }
	}
}
