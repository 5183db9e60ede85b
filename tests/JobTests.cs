/*
 * Plays each job of the game end to end: Game.Load resets the saved prefs, input and static
 * settings and starts a level, Game.Do feeds timed commands that advance frames, and the asserts
 * read positions, prefs and widgets. Where a test calls Program.Start alone, the prefs saved so
 * far survive, which is how saving and restoring are checked. Fight drives the three boss levels
 * through the same steps with timings for each boss.
 */
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// One test a job of the game, each played from the start's scenes as a player plays it.
public class JobTests {
	/// <summary>
	/// Looks the player up on every read, so after a level load it gives the new player's position.
	/// </summary>
	static Vector3 PlayerAt { get { return Game.Player.transform.position; } }
	/// <summary>
	/// Game.Find also returns inactive objects, so a hidden level button can be checked; a missing
	/// name ends in a NullReferenceException.
	/// </summary>
	static bool Interactable (string name) { return Game.Find(name).GetComponent<Button>().interactable; }
	/// <summary>
	/// Counts inactive objects too, and every copy with the name, such as each spawned clone.
	/// </summary>
	static int Count (string name) { return Engine.Objects.Count(g => g.name == name); }

	[Fact]
	public void StartFadesInAndResumesTheSavedGame () {
		Game.Load(0);
		PlayerPrefs.SetInt("lvl", 3);
		PlayerPrefs.SetInt("Highestlevel", 5);
		PlayerPrefs.SetInt("sound", 1);
		PlayerPrefs.SetInt("control", 1);
		PlayerPrefs.SetFloat("sens", 5);
		PlayerPrefs.SetInt("Lives", 7);
		// Started again without Game.Load, which would delete the prefs just set; the lvl of 3
		// replaces the 0 that Load saved.
		Program.Start(0);
		Game.Do("wait 0.5");
		Assert.Equal(3, Application.loadedLevel);
		Assert.InRange(Game.Find("Fader").GetComponent<GUITexture>().color.a, 0.5f, 0.95f);
		Assert.Equal(0, AudioListener.volume);
		Assert.Equal("controltouch", Game.Find("Control").GetComponent<Image>().sprite.name);
		Assert.True(Game.Find("TouchMark").activeSelf);
		// The label shows ten times the saved value: a sens of 5 reads 50.
		Assert.Equal("Sensivity: 50", Game.Find("SensText").GetComponent<Text>().text);
		Assert.Equal(7, Gamegui.SP.Lives);
		Assert.True(Interactable("Lvl6"));
		// A Highestlevel of 5 opens buttons up to Lvl6 and no further.
		Assert.False(Interactable("Lvl7"));
		// Lvl4 is the button of saved level 3. The light is that button's colour at 60% plus 0.4
		// alpha; an opaque button gives alpha 1 × 0.6 + 0.4 = 1.
		Assert.Equal(Game.Find("Lvl4").GetComponent<Image>().color * 0.6f + new Color(0, 0, 0, 0.4f), Game.Find("Directional light").GetComponent<Light>().color);
	}

	[Fact]
	public void ArrowsRunUntilAWall () {
		Game.Load(1);
		Game.Do("hold RightArrow 1");
		Assert.Equal(15, PlayerAt.x, 2);
		Assert.Equal(180, Game.Find("Speedbar").GetComponent<RectTransform>().offsetMax.x, 2);
		Assert.NotEqual(1, Game.Find("wisp").transform.localRotation.w, 2);
		Game.Do("hold RightArrow 1");
		// The wall stops the player between 19.4 and 19.6, short of where a second of running from
		// 15 would lead.
		Assert.InRange(PlayerAt.x, 19.4f, 19.6f);
	}

	[Fact]
	public void SpaceJumpsFromTheGround () {
		Game.Load(1);
		Game.Do("hold Space 0.1");
		Game.Do("wait 0.3");
		Assert.True(PlayerAt.y > 2);
		Game.Do("wait 1.5");
		// 0.4 is the height at which the player rests on the ground, as at the respawn point.
		Assert.Equal(0.4f, PlayerAt.y, 2);
	}

	[Fact]
	public void TiltSteersAndATapJumps () {
		Game.Load(1, true);
		Game.Do("tilt 0.5 1");
		Assert.True(PlayerAt.x > 12);
		// x 400 is the middle of the 800-wide screen that Game.Load sets, so the tap jumps.
		Game.Do("touch 400 0.05");
		Game.Do("wait 0.3");
		Assert.True(PlayerAt.y > 1.5f);
	}

	[Fact]
	public void TouchSteersAndLiftingTheFingerJumps () {
		Game.Load(1, true);
		Game.Do("click Control");
		// With touch control chosen, a finger at 790 near the right edge steers right; lifting it
		// after the second jumps.
		Game.Do("touch 790 1");
		Assert.True(PlayerAt.x > 12);
		Game.Do("wait 0.3");
		Assert.True(PlayerAt.y > 1.5f);
	}

	[Fact]
	public void ControlButtonSwitchesTheMode () {
		Game.Load(0);
		Game.Do("click Control");
		// A control pref of 1 is touch mode with TouchMark shown; 0 is the tilt mode with the
		// rotate sprite.
		Assert.Equal(1, PlayerPrefs.GetInt("control"));
		Assert.Equal("controltouch", Game.Find("Control").GetComponent<Image>().sprite.name);
		Assert.True(Game.Find("TouchMark").activeSelf);
		Game.Do("click Control");
		Assert.Equal(0, PlayerPrefs.GetInt("control"));
		Assert.Equal("controlrotate", Game.Find("Control").GetComponent<Image>().sprite.name);
		Assert.False(Game.Find("TouchMark").activeSelf);
	}

	[Fact]
	public void SensitivitySliderIsLabelledSavedAndRestored () {
		Game.Load(0);
		Game.Do("slide Sens 50");
		Assert.Equal("Sensivity: 50", Game.Find("SensText").GetComponent<Text>().text);
		Assert.Equal(5, PlayerPrefs.GetFloat("sens"));
		Game.Do("click Control");
		// With a sensitivity of 50, the mark's left edge sits at 600 on the 800-wide screen.
		Assert.Equal(600, Game.Find("TouchMark").GetComponent<RectTransform>().offsetMin.x, 2);
		Program.Start(0);
		Assert.Equal(50, Game.Find("Sens").GetComponent<Slider>().value);
		Assert.Equal("Sensivity: 50", Game.Find("SensText").GetComponent<Text>().text);
	}

	[Fact]
	public void SoundToggleMutesAndIsRestored () {
		Game.Load(0);
		Game.Do("click Sound");
		Assert.Equal(0, AudioListener.volume);
		Assert.Equal(1, PlayerPrefs.GetInt("sound"));
		// Volume is unmuted by hand so that only the saved sound pref can mute it again at the
		// start.
		AudioListener.volume = 1;
		Program.Start(0);
		Assert.Equal(0, AudioListener.volume);
		Game.Do("click Sound");
		Assert.Equal(1, AudioListener.volume);
		Assert.Equal(0, PlayerPrefs.GetInt("sound"));
	}

	[Fact]
	public void PauseMenuOpensPausesAndCloses () {
		Game.Load(0);
		Game.Do("click MenuButton");
		Game.Do("wait 0.5");
		Assert.True(Game.Find("Menu").activeSelf);
		Assert.Equal(0, Time.timeScale);
		Assert.Equal(0.85f, Game.Find("Menu").transform.localScale.x, 2);
		// With timeScale 0, holding the arrow leaves the player at x 0.
		Game.Do("hold RightArrow 0.5");
		Assert.Equal(0, PlayerAt.x);
		Game.Do("hold Menu 0.1");
		Game.Do("wait 0.5");
		Assert.False(Game.Find("Menu").activeSelf);
		Assert.Equal(1, Time.timeScale);
		Game.Do("hold Menu 0.1");
		Game.Do("wait 0.5");
		Game.Do("hold Escape 0.1");
		Game.Do("wait 0.5");
		Assert.False(Game.Find("Menu").activeSelf);
		Assert.Equal(1, Time.timeScale);
	}

	[Fact]
	public void QuitDialogOpensClosesAndQuits () {
		Game.Load(0);
		Game.Do("hold Escape 0.1");
		Assert.True(Game.Find("QuitUI").activeSelf);
		Game.Do("click No");
		Assert.False(Game.Find("QuitUI").activeSelf);
		Game.Do("click QuitButton");
		Assert.True(Game.Find("QuitUI").activeSelf);
		Game.Do("click Yes");
		Assert.True(Engine.Quitting);
		Engine.Quitting = false;
		// Escape quits once the dialog has been answered; Quitting was cleared first so this
		// proves it again.
		Game.Do("hold Escape 0.1");
		Assert.True(Engine.Quitting);
	}

	[Fact]
	public void UnlockedLevelButtonLoadsItsLevel () {
		Game.Load(0);
		PlayerPrefs.SetInt("Highestlevel", 3);
		Program.Start(0);
		Game.Do("click MenuButton");
		Game.Do("wait 0.5");
		// Button N loads level N − 1, after the fade, and saves that index as lvl.
		Game.Do("click Lvl3");
		Game.Do("wait 2");
		Assert.Equal(2, Application.loadedLevel);
		Assert.Equal(2, PlayerPrefs.GetInt("lvl"));
	}

	[Fact]
	public void TouchingADeadlyDotTurnsRedAndRespawnsAtTheStart () {
		Game.Load(4);
		Game.Do("hold RightArrow 0.6");
		Game.Do("wait 0.2");
		// A green channel under 0.7 shows the wisp turning red.
		Assert.True(Game.Find("wisp").GetComponent<Renderer>().material.color.g < 0.7f);
		Game.Do("wait 1");
		Assert.Equal(new Vector3(0, 0.4f, 0), PlayerAt);
		Assert.Equal(Color.white, Game.Find("wisp").GetComponent<Renderer>().material.color);
		Assert.False(Game.Player.rigidbody2D.isKinematic);
	}

	[Fact]
	public void PortalDrawsThePlayerInAndLoadsTheNextLevel () {
		Game.Load(0);
		Game.Do("hold RightArrow 1.2");
		Game.Do("wait 0.6");
		// Vector3's == allows 1e-5 of difference, so the player must sit on the portal's centre;
		// lvl is saved before the load, which follows 2 s later.
		Assert.Equal(Game.Find("Portal1").transform.position, PlayerAt);
		Assert.Equal(1, PlayerPrefs.GetInt("lvl"));
		Game.Do("wait 2");
		Assert.Equal(1, Application.loadedLevel);
	}

	[Fact]
	public void PositionIsSavedAndRestoredAtTheNextStart () {
		Game.Load(0);
		Game.Do("hold LeftArrow 0.5");
		Game.Do("wait 2.5");
		Program.Start(0);
		// The start restores the saved position, not the level's starting point.
		Assert.Equal(new Vector3(-7.5f, 0.4f, 0), PlayerAt);
	}

	[Fact]
	public void ExtraLifeIsAddedSavedAndStaysGone () {
		Game.Load(0);
		Game.Do("hold RightArrow 0.5");
		// One pickup adds a life and saves the count at once.
		Assert.Equal(11, Gamegui.SP.Lives);
		Assert.Equal(11, PlayerPrefs.GetInt("Lives"));
		Assert.True(Game.Find("Lifeplus").transform.localScale.x < 1);
		Game.Do("wait 0.5");
		Assert.Null(Game.Find("Lifeplus"));
		Program.Start(0);
		Game.Do("wait 0.1");
		// After the restart the pickup is not brought back.
		Assert.Null(Game.Find("Lifeplus"));
		Assert.Equal(11, Gamegui.SP.Lives);
	}

	[Fact]
	public void JumpPadThrowsThePlayerUpAndTheVanishingOneComesBack () {
		Game.Load(1);
		Game.Do("hold LeftArrow 0.45");
		Game.Do("wait 0.3");
		Assert.True(PlayerAt.y > 3);
		Game.Load(2);
		Game.Do("hold RightArrow 0.8");
		Game.Do("wait 0.2");
		Assert.True(PlayerAt.y > 2);
		// The vanishing pad shrinks to zero scale once used and is back to full size 2.3 s later.
		Assert.Equal(Vector3.zero, Game.Find("Jumppad").transform.localScale);
		Game.Do("wait 2.3");
		Assert.Equal(new Vector3(1, 1, 1), Game.Find("Jumppad").transform.localScale);
	}

	[Fact]
	public void GravityDotFlipsThePlayerOntoTheCeiling () {
		Game.Load(3);
		Game.Do("hold LeftArrow 0.5");
		Game.Do("wait 1.5");
		Assert.Equal(-1, Game.Player.rigidbody2D.gravityScale);
		Assert.Equal(5.6f, PlayerAt.y, 2);
	}

	[Fact]
	public void MovingDotGoesToItsDestinationAndBack () {
		Game.Load(4);
		Game.Do("wait 1");
		Assert.Equal(8, Game.Find("Movingdot").transform.position.x, 1);
		Game.Do("wait 2");
		Assert.True(Game.Find("Movingdot").transform.position.x < 8);
		// A negative velocity shows the dot on its way back.
		Assert.True(Game.Find("Movingdot").rigidbody2D.velocity.x < 0);
	}

	[Fact]
	public void SpawnerStreamsObjectsThatGoAfterTheirTime () {
		Game.Load(5);
		Game.Do("wait 10.5");
		Assert.Equal(4, Count("Spike(Clone)"));
		// Four clones left after 10.5 s, all right of x −19, show that older ones have been
		// removed.
		Assert.All(Engine.Objects.Where(g => g.name == "Spike(Clone)"), g => Assert.True(g.transform.position.x > -19));
	}

	[Fact]
	public void Spawner18StreamsObjectsEachWithItsDirection () {
		Game.Load(17);
		Game.Do("wait 10");
		Assert.InRange(Count("Drop(Clone)"), 6, 8);
		// Spawner18 keeps one direction for each live drop.
		Assert.Equal(Count("Drop(Clone)"), Game.Find("Spawner18").GetComponent<Spawner18>().Directions.Count);
	}

	[Fact]
	public void AutodestroyRemovesTheBossDots () {
		Game.Load(6);
		Game.Do("wait 3.5");
		GameObject dot = Game.Find("Reddot(Clone)");
		Assert.True(dot);
		Game.Do("wait 3");
		// The reference is held past the object's removal; the test expects it to read false once
		// destroyed.
		Assert.False(dot);
	}

	[Fact]
	public void CountdownCountsDownAndGoes () {
		Game.Load(17);
		Game.Do("wait 3.1");
		Assert.Equal("wait 15", Game.Find("Countdown").GetComponent<Text>().text);
		Game.Do("wait 15");
		Assert.Null(Game.Find("Countdown"));
	}

	[Fact]
	public void FirstLevelHintShowsOnlyWhenThePlayerHasNotMoved () {
		Game.Load(0);
		Game.Do("wait 11.5");
		Assert.Equal(1, Game.Find("Hint").GetComponent<SpriteRenderer>().color.a);
		Game.Load(0);
		Game.Do("wait 4");
		Game.Do("hold RightArrow 0.1");
		Game.Do("wait 8");
		// Moving once at 4 s keeps the hint hidden through second 12.
		Assert.Equal(0, Game.Find("Hint").GetComponent<SpriteRenderer>().color.a);
	}

	[Fact]
	public void LevelsettingCapsTheTranslationSpeed () {
		Game.Load(0);
		Assert.Equal(0.2f, Physics2D.maxTranslationSpeed);
	}

	[Fact]
	public void CameraFollowsThePlayer () {
		Game.Load(0);
		Game.Do("hold RightArrow 0.5");
		Game.Do("hold Space 0.1");
		Assert.Equal(new Vector3(PlayerAt.x, PlayerAt.y, -10), Game.Find("Main Camera").transform.position);
	}

	// Waits for each green window, out of the dots' reach, and there puts the player on the green
	// part until it is hit; after three hits and the boss gone, into the portal that it leaves. The
	// first hit comes in the window's last moments, and the volley after it must come from one cycle.
	static void Fight (Func<int> lives, float window, int volley) {
		Rigidbody2D body = Game.Player.rigidbody2D;
		// Kinematic, so the physics step neither moves the player nor applies gravity, and each
		// placement holds.
		body.isKinematic = true;
		for (int hits = 1; hits <= 3; hits++) {
			// x 0, y 100 is out of the dots' reach while waiting.
			Game.Player.transform.position = new Vector3(0, 100, 0);
			// Re-evaluated on each call: the first object on layer 5 with a SpriteRenderer is the
			// green window.
			Func<GameObject> green = () => Engine.Objects.FirstOrDefault(g => g.layer == 5 && g.GetComponent<SpriteRenderer>());
			// Waits up to 3600 frames for a window; if none appears, the green() call below
			// throws.
			for (int i = 0; i < 3600 && green() == null; i++) {
				Engine.Frame();
			}
			// The first hit lands in the window's last 0.2 s: for the first boss, 7 − 0.2 = 6.8 s.
			// Invariant culture keeps a point, not a comma, in the command.
			Game.Do("wait " + (hits == 1 ? window - 0.2f : 2.5f).ToString(CultureInfo.InvariantCulture));
			Game.Player.transform.position = green().transform.position;
			// Gives the hit up to 10 frames to take a life before the assert.
			for (int i = 0; i < 10 && lives() != 3 - hits; i++) {
				Engine.Frame();
			}
			Assert.Equal(3 - hits, lives());
			Game.Player.transform.position = new Vector3(0, 100, 0);
			if (hits == 1) {
				Game.Do("wait 6");
				// The volley after the first hit is counted 6 s later: 8 dots for the first boss,
				// 2 for the second, 6 for the third.
				Assert.Equal(volley, Count("Reddot(Clone)"));
			}
			Game.Do("wait 1");
		}
		Game.Do("wait 1");
		// Three hits later, the player is set on the portal the boss left and given 3 s to be
		// carried on.
		Game.Player.transform.position = GameObject.Find("Portal1").transform.position;
		Game.Do("wait 3");
	}

	[Fact]
	public void BossFightEndsInAPortalThatLeadsOn () {
		Game.Load(6);
		Fight(() => Boss.SP.lives, 7, 8);
		Assert.Equal(7, Application.loadedLevel);
	}

	[Fact]
	public void Boss2FightEndsInAPortalThatLeadsOn () {
		Game.Load(12);
		Fight(() => boss2.Instance.lives, 6.5f, 2);
		Assert.Equal(13, Application.loadedLevel);
	}

	[Fact]
	public void Boss3FightEndsTheGameInTheMenu () {
		Game.Load(17);
		Fight(() => boss3.Instance.lives, 6.5f, 6);
		Assert.Equal(17, Application.loadedLevel);
		Assert.True(Game.Find("Menu").activeSelf);
		Assert.True(Game.Find("Completed").activeSelf);
		// Beating the third boss records 18, one past its level index of 17.
		Assert.Equal(18, PlayerPrefs.GetInt("Highestlevel"));
	}
}
