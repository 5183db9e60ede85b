// Stand-in for the Unity engine, written for this project from the scripts' calls (not Unity's code):
// input fed by the host, saved preferences, the screen, sound, vibration, the log, and the look of things,
// which is only held (nothing is drawn).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;

namespace UnityEngine {

	public enum KeyCode { None, Space, Escape, LeftArrow, RightArrow, Menu }
	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }
	public enum DeviceType { Unknown, Handheld, Console, Desktop }

	public struct Touch {
		public int fingerId;
		public Vector2 position;
		public TouchPhase phase;
	}

	public static class Input {
		// Fed by the host: the device's tilt and this frame's touches.
		public static Vector3 acceleration;
		public static Touch[] touches = new Touch[0];
		static HashSet<KeyCode> held = new HashSet<KeyCode>(), fresh = new HashSet<KeyCode>(), pressed = new HashSet<KeyCode>();

		// The host presses and releases keys; a press counts as down in the next frame.
		public static void Press (KeyCode key) { held.Add(key); fresh.Add(key); }
		public static void Release (KeyCode key) { held.Remove(key); }

		internal static void NextFrame () {
			pressed = fresh;
			fresh = new HashSet<KeyCode>();
		}

		public static bool GetKeyDown (KeyCode key) { return pressed.Contains(key); }
		// "Jump" is Space; "Horizontal" is the arrows.
		public static bool GetButtonDown (string buttonName) { return buttonName == "Jump" && GetKeyDown(KeyCode.Space); }
		public static bool GetButton (string buttonName) { return buttonName == "Horizontal" && (held.Contains(KeyCode.LeftArrow) || held.Contains(KeyCode.RightArrow)); }
		public static float GetAxis (string axisName) {
			return axisName != "Horizontal" ? 0 : (held.Contains(KeyCode.RightArrow) ? 1 : 0) - (held.Contains(KeyCode.LeftArrow) ? 1 : 0);
		}
		public static int touchCount { get { return touches.Length; } }
		public static Touch GetTouch (int index) { return touches[index]; }
	}

	public static class PlayerPrefs {
		// The file the host names; read at the first use and written on every change. Null keeps
		// the preferences in memory only.
		public static string path;
		static Dictionary<string, object> values;

		static Dictionary<string, object> Values {
			get {
				if (values == null) {
					values = new Dictionary<string, object>();
					if (path != null && File.Exists(path)) {
						foreach (string line in File.ReadAllLines(path)) {
							string[] part = line.Split('\t');
							values[part[0]] = part[1] == "int" ? int.Parse(part[2], CultureInfo.InvariantCulture) : (object)float.Parse(part[2], CultureInfo.InvariantCulture);
						}
					}
				}
				return values;
			}
		}

		public static int GetInt (string key) { object v; return Values.TryGetValue(key, out v) && v is int ? (int)v : 0; }
		public static float GetFloat (string key) { object v; return Values.TryGetValue(key, out v) && v is float ? (float)v : 0; }
		public static bool HasKey (string key) { return Values.ContainsKey(key); }
		public static void SetInt (string key, int value) { Values[key] = value; Save(); }
		public static void SetFloat (string key, float value) { Values[key] = value; Save(); }
		public static void DeleteAll () { Values.Clear(); Save(); }

		static void Save () {
			if (path != null) {
				List<string> lines = new List<string>();
				foreach (KeyValuePair<string, object> pair in values) {
					lines.Add(pair.Key + "\t" + (pair.Value is int ? "int" : "float") + "\t" + Convert.ToString(pair.Value, CultureInfo.InvariantCulture));
				}
				File.WriteAllLines(path, lines);
			}
		}
	}

	public static class SystemInfo {
		// Desktop unless the host says Handheld.
		public static DeviceType deviceType = DeviceType.Desktop;
	}

	public static class Screen {
		public static int width = 800;
		public static int height = 480;
	}

	public static class Handheld {
		public static void Vibrate () { Console.WriteLine("vibrate"); }
	}

	public static class Debug {
		public static void Log (object message) { Console.WriteLine(message); }
	}

	public class AudioClip : Object { }
	public class Sprite : Object { }

	public static class AudioListener {
		public static float volume = 1;
	}

	public class AudioSource : Behaviour {
		public void PlayOneShot (AudioClip clip, float volumeScale) {
			if (AudioListener.volume != 0) {
				Console.WriteLine("sound " + clip.name);
			}
		}
	}

	public class Material : Object {
		public Color color = Color.white;
	}

	public class Renderer : Component {
		public Material material = new Material();
	}

	public class SpriteRenderer : Renderer {
		public Color color = Color.white;
	}

	public class TrailRenderer : Renderer {
		public float time = 5;
	}

	public class Animator : Behaviour {
		public float speed = 1;
	}

	public class Light : Behaviour {
		public Color color = Color.white;
	}

	public class GUITexture : Behaviour {
		public Color color;
		public Rect pixelInset;
	}
}
