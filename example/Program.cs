using System;
using System.Globalization;
using System.IO;
using UnityEngine;
using UnityEngine.UI;

// The start: plays Unity's part for the scripts. It loads scene 0 and runs the commands read from
// standard input, one a line, each for a number of frames of 1/60 s, printing a status line after each.
public static class Program {
	public static void Main (string[] args) {
		if (Array.IndexOf(args, "--handheld") >= 0) {
			SystemInfo.deviceType = DeviceType.Handheld;
		}
		PlayerPrefs.path = Path.Combine(Directory.GetCurrentDirectory(), "playerprefs.txt");
		Start(0);
		Console.WriteLine(Status());
		string line;
		while (!Engine.Quitting && (line = Console.ReadLine()) != null) {
			Console.WriteLine(Run(line));
		}
		if (Engine.Quitting) {
			Console.WriteLine("quit");
		}
	}

	// Loads scene n, as Unity does at start, and the level that it loads at once, if any; then plays
	// that scene's first frame.
	public static void Start (int level) {
		Engine.SceneBuilder = Scenes.Build;
		Application.LoadLevel(level);
		do {
			Engine.Frame();
		} while (Engine.Loading);
		Engine.Frame();
	}

	// Runs one command and returns the status line, or a one-line message for a line it can't read.
	public static string Run (string line) {
		string[] word = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
		float first = 0, number = 0;
		KeyCode key;
		if (word.Length < 2 || word.Length > 3 || word.Length == 3 && !float.TryParse(word[2], NumberStyles.Float, CultureInfo.InvariantCulture, out number)) {
			return "can't read: " + line;
		}
		if ((word[0] == "wait" || word[0] == "tilt" || word[0] == "touch") && !float.TryParse(word[1], NumberStyles.Float, CultureInfo.InvariantCulture, out first)) {
			return "can't read: " + line;
		}
		GameObject named = GameObject.Find(word[1]);
		switch (word[0] + word.Length) {
		case "hold3":
			if (!Enum.TryParse(word[1], out key)) {
				return "no key " + word[1];
			}
			Input.Press(key);
			Play(number);
			Input.Release(key);
			break;
		case "wait2":
			Play(first);
			break;
		case "click2":
			if (named && named.GetComponent<Button>()) {
				if (named.GetComponent<Button>().interactable) {
					named.GetComponent<Button>().onClick.Invoke();
				}
			} else if (named && named.GetComponent<Toggle>()) {
				named.GetComponent<Toggle>().isOn = !named.GetComponent<Toggle>().isOn;
			} else {
				return "no active button or toggle " + word[1];
			}
			break;
		case "slide3":
			if (!named || !named.GetComponent<Slider>()) {
				return "no active slider " + word[1];
			}
			named.GetComponent<Slider>().value = number;
			break;
		case "tilt3":
			Input.acceleration = new Vector3(first, 0, 0);
			Play(number);
			Input.acceleration = Vector3.zero;
			break;
		case "touch3":
			// The finger goes down on the first frame and up on the last.
			int frames = Math.Max(2, Frames(number));
			for (int i = 0; i < frames && !Engine.Quitting; i++) {
				TouchPhase phase = i == 0 ? TouchPhase.Began : i == frames - 1 ? TouchPhase.Ended : TouchPhase.Stationary;
				Input.touches = new Touch[] { new Touch { position = new Vector2(first, Screen.height / 2), phase = phase } };
				Engine.Frame();
			}
			Input.touches = new Touch[0];
			break;
		case "show2":
			foreach (GameObject g in Engine.Objects) {
				if (g.name == word[1]) {
					return Show(g);
				}
			}
			return "no object " + word[1];
		default:
			return "can't read: " + line;
		}
		return Status();
	}

	static int Frames (float seconds) {
		return (int)Math.Round(seconds * 60);
	}

	static void Play (float seconds) {
		for (int i = Frames(seconds); i > 0 && !Engine.Quitting; i--) {
			Engine.Frame();
		}
	}

	public static string Status () {
		Gamegui gui = Gamegui.SP;
		return string.Format(CultureInfo.InvariantCulture, "scene {0} | player {1} | lives {2} | menu {3} | quit dialog {4} | timeScale {5} | volume {6} | {7} | control {8}",
			Application.loadedLevel, GameObject.Find("player").transform.position, gui.Lives, gui.menu.activeSelf ? "open" : "closed",
			gui.QuitUI.activeSelf ? "open" : "closed", Time.timeScale, AudioListener.volume, gui.senslider.GetComponent<Text>().text,
			gui.control.GetComponent<Image>().sprite.name);
	}

	static string Show (GameObject g) {
		Color colour = Color.white;
		if (g.GetComponent<SpriteRenderer>()) {
			colour = g.GetComponent<SpriteRenderer>().color;
		} else if (g.GetComponent<Renderer>()) {
			colour = g.GetComponent<Renderer>().material.color;
		} else if (g.GetComponent<Image>()) {
			colour = g.GetComponent<Image>().color;
		} else if (g.GetComponent<GUITexture>()) {
			colour = g.GetComponent<GUITexture>().color;
		} else if (g.GetComponent<Light>()) {
			colour = g.GetComponent<Light>().color;
		}
		return g.name + " position " + g.transform.position + " scale " + g.transform.localScale + " colour " + colour + " layer " + g.layer + " active " + g.activeInHierarchy;
	}
}
