/*
 * Checks the rules the jobs rest on, each played from a fresh Game.Load and, where a saved value
 * matters, from a restart with Program.Start that keeps the prefs.
 */
using System.Globalization;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// The rules that the jobs rest on.
public class RuleTests {
	static Vector3 PlayerAt { get { return Game.Player.transform.position; } }

	[Fact]
	public void HighestLevelUnlocksTheButtonsAndPast17TheCompletedMarker () {
		Game.Load(0);
		// Clears the lvl that Load saved, so only Highestlevel is read at the start.
		PlayerPrefs.DeleteAll();
		PlayerPrefs.SetInt("Highestlevel", 17);
		Program.Start(0);
		Assert.True(Game.Find("Lvl18").GetComponent<Button>().interactable);
		Assert.False(Game.Find("Completed").activeSelf);
		Assert.Equal(new Color(0.5f, 0.5f, 0.5f), Game.Find("Directional light").GetComponent<Light>().color);
		PlayerPrefs.SetInt("Highestlevel", 18);
		Program.Start(0);
		// Lvl18 opens at 17, but Completed shows only from 18.
		Assert.True(Game.Find("Completed").activeSelf);
	}

	[Fact]
	public void WallJumpsPushAwayFromTheWallAndFlippedGravityMirrorsJumps () {
		Game.Load(1);
		Game.Do("hold RightArrow 2");
		Game.Do("hold Space 0.05");
		Assert.True(Game.Player.rigidbody2D.velocity.x < 0);
		Assert.True(Game.Player.rigidbody2D.velocity.y > 0);
		Game.Load(2);
		Game.Do("hold LeftArrow 2");
		Game.Do("hold Space 0.05");
		Assert.True(Game.Player.rigidbody2D.velocity.x > 0);
		Game.Load(3);
		// Gravity is flipped by hand; after 1.5 s on the ceiling a jump goes downward.
		Game.Player.rigidbody2D.gravityScale = -1;
		Game.Do("wait 1.5");
		Game.Do("hold Space 0.05");
		Assert.True(Game.Player.rigidbody2D.velocity.y < 0);
	}

	[Fact]
	public void GravityDotRefusesASecondFlipWhileItPumps () {
		Game.Load(3);
		Game.Do("hold LeftArrow 0.5");
		Game.Do("wait 1.5");
		Vector3 dot = GameObject.Find("Gravitydot").transform.position;
		// Thirty frames on the dot right after a flip leave gravity at −1; 3 s later a touch flips
		// it back.
		for (int i = 0; i < 30; i++) {
			Game.Player.transform.position = dot;
			Engine.Frame();
			Assert.Equal(-1, Game.Player.rigidbody2D.gravityScale);
		}
		Game.Do("wait 3");
		Game.Player.transform.position = dot;
		Game.Do("wait 0.1");
		Assert.Equal(1, Game.Player.rigidbody2D.gravityScale);
	}

	[Fact]
	public void JumpPadPushIsCancelledForAKinematicPlayer () {
		Game.Load(1);
		Game.Player.rigidbody2D.isKinematic = true;
		Game.Do("hold LeftArrow 0.6");
		Game.Player.rigidbody2D.isKinematic = false;
		Game.Do("wait 0.3");
		// A player still kinematic on the pad gets no push and stays at the resting height 0.4.
		Assert.Equal(0.4f, PlayerAt.y, 2);
	}

	[Fact]
	public void TouchingTheBossWhileItIsRedRestoresItsLives () {
		Game.Load(6);
		Boss.SP.lives = 2;
		Game.Player.transform.position = GameObject.Find("Boss").transform.position;
		Game.Do("wait 0.05");
		Assert.Equal(3, Boss.SP.lives);
	}

	[Fact]
	public void FaderLoadsTheLevelOnlyPast65PercentBlack () {
		Game.Load(0);
		Game.Do("wait 5");
		Gamegui.SP.Loadlevel(4);
		Game.Do("wait 1.4");
		Assert.Equal(0, Application.loadedLevel);
		Game.Do("wait 0.15");
		// Loadlevel(4) loads index 3; at 1.4 s the fade is not yet 65% black, at 1.55 s it is.
		Assert.Equal(3, Application.loadedLevel);
	}

	[Fact]
	public void TouchMarkersMiddleIsNeutralOnAScreenThatTwentyDoesNotDivide () {
		Game.Load(1, true);
		Screen.width = 854;
		Game.Do("click Control");
		// 854 / 20 is 42.7, not whole; the touch goes halfway between the mark's left edge and the
		// right edge of the screen.
		float middle = (Game.Find("TouchMark").GetComponent<RectTransform>().offsetMin.x + Screen.width) / 2;
		Game.Do("touch " + middle.ToString(CultureInfo.InvariantCulture) + " 1");
		Assert.Equal(0, PlayerAt.x, 2);
	}

	[Theory]
	[InlineData(6)]
	[InlineData(12)]
	[InlineData(17)]
	public void DyingInABossLevelRefillsTheBossLives (int level) {
		Game.Load(level);
		// dynamic, because the three boss classes share no shown type with lives; the value is
		// cast back to int when checked.
		dynamic boss = level == 6 ? Boss.SP : level == 12 ? (object)boss2.Instance : boss3.Instance;
		boss.lives = 1;
		// A copy of a red dot put on the player kills it, with one boss life left.
		GameObject dot = (GameObject)Object.Instantiate(Game.Find("Reddot"));
		dot.transform.position = PlayerAt;
		Game.Do("wait 1");
		Assert.Equal(3, (int)boss.lives);
		Assert.Equal(new Vector3(0, 0.4f, 0), PlayerAt);
	}
}
