using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Starts the game afresh through the start's own scene builder and plays it through its commands.
static class Game {
	public static void Load (int level, bool handheld = false) {
		PlayerPrefs.DeleteAll();
		Input.acceleration = Vector3.zero;
		Input.touches = new Touch[0];
		AudioListener.volume = 1;
		Physics2D.maxTranslationSpeed = 100;
		Screen.width = 800;
		SystemInfo.deviceType = handheld ? DeviceType.Handheld : DeviceType.Desktop;
		Engine.Quitting = false;
		UnityEngine.Random.InitState(7);
		// Each level is entered with its index saved, as the game saves it.
		PlayerPrefs.SetInt("lvl", level);
		Program.Start(level);
	}

	public static string Do (string command) {
		string status = Program.Run(command);
		Assert.StartsWith("scene", status);
		return status;
	}

	// The object named so, active or not.
	public static GameObject Find (string name) {
		return Engine.Objects.FirstOrDefault(g => g.name == name);
	}

	public static GameObject Player { get { return GameObject.Find("player"); } }
}
