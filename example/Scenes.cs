/*
 * Build is the scene builder the host hands to the engine, so it runs each time a level load takes
 * effect, after the old scene's objects are gone. It first makes what every scene shares (light,
 * event system, fader, level settings, the player with its wisp, the camera and the GUI), then the
 * floor and walls, then the room's content, chosen from n. Scenes 6, 12 and 17 become boss rooms;
 * every other scene gets Portal1, and each scene but 0 adds one feature picked by n % 5. Each
 * helper below creates one configured object, and a GameObject joins the scene as soon as it is
 * constructed, so nothing needs registering.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

// The host's part of Unity: builds scene n (0..17) in code, with the objects, components and
// inspector values that the scripts look up, since the scene files are not part of the project.
// Every room has a floor (top at y 0) and walls at x -20 and 20; the player starts at (0, 0.4).
// Even scenes put their portal on the right, odd ones on the left, so that the player, put back at
// the position saved near the last portal, does not land in the next one. Sprites and sounds are
// blank placeholders with a name.
public static class Scenes {
	/// <summary>
	/// Layer numbers: the player and its wisp are on Player, whatever kills is on Deadly (the mask
	/// Playermovement gets is 1 &lt;&lt; 9 = 512), and portals are on TransparentFX.
	/// </summary>
	public const int Player = 8, Deadly = 9, TransparentFX = 1;

	public static void Build (int n) {
		// side mirrors the portal and each feature's x; for example, scene 3 puts Portal1 at x -17
		// and its gravity dots at x -6 and -9.
		int side = n % 2 == 0 ? 1 : -1;
		Make("Directional light", null, 0, 0, 0).AddComponent<Light>();
		Make("EventSystem", null, 0, 0, 0).AddComponent<EventSystem>();
		GameObject fader = Make("Fader", null, 0, 0, 0);
		fader.AddComponent<GUITexture>().color = Color.black;
		fader.AddComponent<Fader>();
		Make("levelsetting", null, 0, 0, 0).AddComponent<levelsetting>();

		// A y of 0.4 equals the collider's radius, so the player starts resting on the floor's top
		// at y 0.
		GameObject player = Make("player", null, 0, 0.4f, Player);
		player.tag = "Player";
		player.AddComponent<Rigidbody2D>();
		player.AddComponent<CircleCollider2D>().radius = 0.4f;
		Playermovement movement = player.AddComponent<Playermovement>();
		movement.DeadlyLayer = 1 << Deadly;
		movement.controltouch = Blank<Sprite>("controltouch");
		movement.controlrotate = Blank<Sprite>("controlrotate");
		movement.wisp = Make("wisp", player.transform, 0, 0, Player);
		movement.wisp.AddComponent<Renderer>();
		movement.wisp.AddComponent<Animator>();
		movement.wisp.AddComponent<TrailRenderer>().time = 0.45f;
		GameObject camera = Make("Main Camera", null, 0, 0.4f, 0);
		// Make always puts z at 0, so the camera is moved back to z -10 afterwards.
		camera.transform.localPosition = new Vector3(0, 0.4f, -10);
		camera.AddComponent<PlayerCam>();
		// The GUI is built before the rooms so that BossRoom can hang the countdown under it, and
		// the control button starts out showing controlrotate.
		GameObject gui = Gui(movement.controlrotate);

		// The floor is 42 wide about x 0 (spanning -21 to 21) with its top at y 0; each wall is 1
		// wide with its inner face at x ±20 and reaches from y -1 to 27.
		Box(0, -0.5f, 42, 1);
		Box(-20.5f, 13, 1, 28);
		Box(20.5f, 13, 1, 28);
		if (n == 0) {
			GameObject hint = Make("Hint", null, 0, 3, 0);
			hint.AddComponent<SpriteRenderer>().color = new Color(1, 1, 1, 0);
			hint.AddComponent<FirstLevelHelper>().player = player;
			Make("Lifeplus", null, 6, 0.5f, 0).AddComponent<SpriteRenderer>().gameObject.AddComponent<Lifeplus>();
		}
		// Boss rooms return early, so they get neither Portal1 nor an n % 5 feature; their portal
		// is an inactive template held by the boss script.
		if (n == 6 || n == 12 || n == 17) {
			BossRoom(n, player, gui);
			return;
		}
		Portal("Portal1", 17 * side, 0.9f);
		// Scene 0 stops here: its hint and Lifeplus take the place of a feature.
		if (n == 0) {
			return;
		}
		// n % 5 of 1 or 2 gives a jump pad (disappeartime 2 instead of 0 when it is 2, as in
		// scenes 2 and 7), 3 a ceiling spanning y 6 to 7 with two gravity dots, 4 a moving dot,
		// and 0 (scenes 5, 10 and 15) a spike spawner.
		switch (n % 5) {
		case 1:
		case 2:
			Make("Jumppad", null, 6 * side, 0.2f, 0).AddComponent<SpriteRenderer>().gameObject.AddComponent<Dot_jumpforce>().disappeartime = n % 5 == 2 ? 2 : 0;
			break;
		case 3:
			Box(0, 6.5f, 42, 1);
			Make("Gravitydot", null, 6 * side, 0.5f, 0).AddComponent<SpriteRenderer>().gameObject.AddComponent<Dot_gravity>();
			Make("Gravitydot", null, 9 * side, 5.5f, 0).AddComponent<SpriteRenderer>().gameObject.AddComponent<Dot_gravity>();
			break;
		case 4:
			GameObject dot = Ball("Movingdot", 6 * side, 0.5f, 0.3f, 0);
			dot.rigidbody2D.mass = 0.04f;
			dot.AddComponent<Dot_movement>().Destinationpos = new Vector2(4 * side, 0);
			break;
		default:
			// The spawner stays at x -19, next to the left wall, whatever side is.
			Spawner spawner = Make("Spawner", null, -19, 2.5f, 0).AddComponent<Spawner>();
			spawner.spawneobjects = new List<GameObject> { Prefab(Ball("Spike", 0, 0, 0.25f, 0)) };
			spawner.delay = new List<float> { 1 };
			spawner.killtime = 3;
			break;
		}
	}

	// A boss in the middle of a tall room with a stair of ledges, its red dots and its portal.
	static void BossRoom (int n, GameObject player, GameObject gui) {
		// Ledges every 2 units up to y 10, or y 24 in scene 17 (5 or 12 ledges), alternating
		// sides: y 2 at x 3, y 4 at x -3. A ledge 0.5 tall centred at y - 0.25 has its top at y.
		for (int y = 2; y <= (n == 17 ? 24 : 10); y += 2) {
			Box(y % 4 == 0 ? -3 : 3, y - 0.25f, 4, 0.5f);
		}
		GameObject reddot = Prefab(Ball("Reddot", 0, 0, 0.25f, 1));
		reddot.AddComponent<autodestroy>().time = 3;
		GameObject portal = Prefab(Portal("Portal", 0, 0));
		if (n == 6) {
			GameObject body = Part("Boss", null, 4, 3, 3);
			Boss boss = body.AddComponent<Boss>();
			boss.Reddot = reddot;
			boss.portal = portal;
			boss.player = player;
			return;
		}
		GameObject main = Make(n == 12 ? "boss2" : "boss3", null, 4, n == 12 ? 5 : 10, 0);
		main.AddComponent<Rigidbody2D>().gravityScale = 0;
		int parts = n == 12 ? 3 : 5;
		// The parts are children of main, spaced evenly on a circle of radius 2.5 starting
		// straight above it; with 3 parts, Part1 is at (0, 2.5) and Part2, at 120 degrees, is at
		// about (2.17, -1.25).
		for (int i = 0; i < parts; i++) {
			double a = 2 * Math.PI * i / parts;
			Part("Part" + (i + 1), main.transform, 2.5f * (float)Math.Sin(a), 2.5f * (float)Math.Cos(a), 2);
		}
		if (n == 12) {
			boss2 boss = main.AddComponent<boss2>();
			boss.Reddot = reddot;
			boss.portal = portal;
			boss.player = player;
			boss.mainboss = main;
			return;
		}
		boss3 last = main.AddComponent<boss3>();
		last.Reddot = reddot;
		last.portal = portal;
		last.player = player;
		last.mainboss = main;
		Spawner18 spawner = Make("Spawner18", null, -10, 1, 0).AddComponent<Spawner18>();
		spawner.spawneobjects = new List<GameObject> { Prefab(Ball("Drop", 0, 0, 0.2f, 1)) };
		spawner.Directions = new List<Vector2>();
		spawner.delay = new List<float> { 0.7f };
		spawner.killtime = 4;
		// The countdown text is a child of the GUI passed in, so it sits with the rest of the
		// interface.
		GameObject count = UI("Countdown", gui.transform);
		count.AddComponent<Text>();
		count.AddComponent<countdown>();
	}

	// The GUI with its menu, settings, dialogs and markers, wired to Gamegui as the scene wires it.
	static GameObject Gui (Sprite controlrotate) {
		GameObject gui = Make("GUI", null, 0, 0, 5);
		gui.AddComponent<AudioSource>();
		Gamegui g = gui.AddComponent<Gamegui>();
		g.soundbutton = Blank<AudioClip>("button");
		g.soundbuttonlevel = Blank<AudioClip>("buttonlevel");
		g.jumpsound = Blank<AudioClip>("jump");
		g.winsound = Blank<AudioClip>("win");
		g.menu = UI("Menu", gui.transform);
		for (int i = 1; i <= 18; i++) {
			// A copy for each pass, since the lambda would otherwise capture the single loop
			// variable and every button would load level 19.
			int level = i;
			Button button = Button("Lvl" + i, g.menu.transform, () => g.Loadlevel(level));
			button.interactable = i == 1;
			// The colour runs from green to red across the buttons; Lvl9 gets (0.5, 0.5, 0.5).
			button.GetComponent<Image>().color = new Color(i / 18f, 1 - i / 18f, 0.5f);
		}
		g.Sens = UI("Sens", gui.transform);
		Slider slider = g.Sens.AddComponent<Slider>();
		// The value is set before the listener is added, so this assignment cannot call Sensstart;
		// 68 matches the starting text below.
		slider.value = 68;
		slider.onValueChanged.AddListener(value => g.Sensstart());
		g.senslider = UI("SensText", gui.transform);
		g.senslider.AddComponent<Text>().text = "Sensivity: 68";
		// Program.Status prints this button's sprite name, so a new scene reports controlrotate.
		g.control = Button("Control", gui.transform, g.Rotateset).gameObject;
		g.control.GetComponent<Image>().sprite = controlrotate;
		g.Soundcontrol = UI("Sound", gui.transform);
		g.Soundcontrol.AddComponent<Toggle>().onValueChanged.AddListener(on => g.Loadsound());
		g.QuitUI = UI("QuitUI", gui.transform);
		Button("Yes", g.QuitUI.transform, g.Quitbutton);
		Button("No", g.QuitUI.transform, g.Quitcancelbutton);
		// While QuitUI is inactive, its Yes and No children are not active in the hierarchy
		// either, so GameObject.Find cannot reach them until the dialog opens.
		g.QuitUI.SetActive(false);
		g.completedall = UI("Completed", gui.transform);
		g.completedall.AddComponent<Text>().text = "Completed";
		g.completedall.SetActive(false);
		g.touchcontrolmark = UI("TouchMark", gui.transform);
		g.touchcontrolmark.AddComponent<Image>();
		g.touchcontrolmark.SetActive(false);
		g.speedbar = UI("Speedbar", gui.transform);
		g.speedbar.AddComponent<Image>();
		Button("MenuButton", gui.transform, g.Loadmenudummy);
		Button("QuitButton", gui.transform, g.QuitUIbutton);
		return gui;
	}

	static GameObject Make (string name, Transform parent, float x, float y, int layer) {
		GameObject g = new GameObject(name);
		// With worldPositionStays false, the x and y given are relative to the parent, or world
		// values for a root.
		g.transform.SetParent(parent, false);
		g.transform.localPosition = new Vector3(x, y, 0);
		g.layer = layer;
		return g;
	}

	static GameObject UI (string name, Transform parent) {
		GameObject g = new GameObject(name);
		// The RectTransform replaces the plain Transform, so it has to be added before SetParent
		// links the object into the hierarchy.
		g.AddComponent<RectTransform>();
		g.transform.SetParent(parent, false);
		g.layer = 5;
		return g;
	}

	static Button Button (string name, Transform parent, Action click) {
		GameObject g = UI(name, parent);
		// The Image gives the button a colour and sprite to read; the click action goes onto
		// onClick.
		g.AddComponent<Image>();
		Button button = g.AddComponent<Button>();
		button.onClick.AddListener(click);
		return button;
	}

	static T Blank<T> (string name) where T : UnityEngine.Object, new () {
		// Only the name matters: sounds are printed by clip name and the status line shows the
		// control sprite's name.
		T blank = new T();
		blank.name = name;
		return blank;
	}

	static void Box (float x, float y, float width, float height) {
		// x and y are the box's centre, and width and height its full size.
		Make("Ground", null, x, y, 0).AddComponent<BoxCollider2D>().size = new Vector2(width, height);
	}

	static GameObject Portal (string name, float x, float y) {
		GameObject portal = Make(name, null, x, y, TransparentFX);
		portal.AddComponent<SpriteRenderer>();
		portal.AddComponent<CircleCollider2D>();
		return portal;
	}

	// A red body on Deadly.
	static GameObject Ball (string name, float x, float y, float radius, float gravity) {
		GameObject ball = Make(name, null, x, y, Deadly);
		ball.AddComponent<Rigidbody2D>().gravityScale = gravity;
		ball.AddComponent<CircleCollider2D>().radius = radius;
		ball.AddComponent<SpriteRenderer>().color = Color.red;
		return ball;
	}

	static GameObject Part (string name, Transform parent, float x, float y, float scale) {
		GameObject part = Make(name, parent, x, y, Deadly);
		part.transform.localScale = new Vector3(scale, scale, 1);
		part.AddComponent<SpriteRenderer>().color = Color.red;
		part.AddComponent<CircleCollider2D>();
		return part;
	}

	// Kept inactive, so that it does not play; its copies are active.
	static GameObject Prefab (GameObject g) {
		// The object stays in the engine's list, so Show can still find it by name and the next
		// load removes it along with the rest.
		g.SetActive(false);
		return g;
	}
}
