// Stand-in for the Unity engine, written for this project from the scripts' calls (not Unity's code):
// the UI's events, widgets and event system. Nothing is laid out or drawn.
using System;
using System.Collections.Generic;

namespace UnityEngine {

	public class UnityEvent {
		List<Action> calls = new List<Action>();
		public void AddListener (Action call) { calls.Add(call); }
		public void Invoke () { foreach (Action call in calls.ToArray()) { call(); } }
	}

	public class UnityEvent<T> {
		List<Action<T>> calls = new List<Action<T>>();
		public void AddListener (Action<T> call) { calls.Add(call); }
		public void Invoke (T value) { foreach (Action<T> call in calls.ToArray()) { call(value); } }
	}
}

namespace UnityEngine.UI {

	public class Text : Behaviour {
		public string text = "";
	}

	public class Image : Behaviour {
		public Color color = Color.white;
		public Sprite sprite;
	}

	public class Button : Behaviour {
		public bool interactable = true;
		public UnityEvent onClick = new UnityEvent();
	}

	// Fires onValueChanged when the value changes.
	public class Toggle : Behaviour {
		bool on;
		public UnityEvent<bool> onValueChanged = new UnityEvent<bool>();
		public bool isOn {
			get { return on; }
			set { if (on != value) { on = value; onValueChanged.Invoke(value); } }
		}
	}

	// Fires onValueChanged when the value changes.
	public class Slider : Behaviour {
		float current;
		public UnityEvent<float> onValueChanged = new UnityEvent<float>();
		public float value {
			get { return current; }
			set { if (current != value) { current = value; onValueChanged.Invoke(value); } }
		}
	}
}

namespace UnityEngine.EventSystems {

	public class EventSystem : MonoBehaviour {
		public static EventSystem current;
		public GameObject currentSelectedGameObject;

		void Awake () {
			current = this;
		}

		// The stand-in lays out no UI, so no pointer is ever over it.
		public bool IsPointerOverGameObject (int pointerId) { return false; }
	}
}
