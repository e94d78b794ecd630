// The start: plays the Unity engine's part for the game's scripts. It builds the five scenes in code
// (the engine's scene files are not written), loads GameStart and reads commands from standard input.
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public static class Scenes {
	/// <summary>
	/// The same two clip objects are passed to every scene that uses them, so each menu scene build
	/// hands the very same menuMusic instance to its MusicManager.
	/// </summary>
	static readonly AudioClip menuMusic = new AudioClip { name = "MenuMusic" }, gameMusic = new AudioClip { name = "GameplayMusic" };
	/// <summary>
	/// Set by Gameplay through Effect and read by Brick, which copies them into each brick prefab;
	/// they hold the prefabs of the latest Gameplay build.
	/// </summary>
	static GameObject explosion, playerHitExplosion;

	public static void Main()
	{
		// Scenes must be in Engine.scenes before the first Frame, because Load looks the pending
		// name up there and throws KeyNotFoundException for an unknown one.
		Register();
		// LoadLevel only records the name; this Frame builds GameStart and then sends Awake, Start
		// and the first Update to its behaviours.
		Application.LoadLevel("GameStart");
		Engine.Frame(1 / 60f);
		// Reads one command per line until standard input ends and ReadLine gives null.
		for(string line; (line = Console.ReadLine()) != null;)
		{
			// RemoveEmptyEntries lets words be split by several spaces; a blank line gives no
			// words, so FirstOrDefault yields null and the null case skips it.
			string[] word = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
			// A missing argument throws IndexOutOfRangeException and a malformed number
			// FormatException; both are printed below and the loop reads the next line.
			try {
				switch(word.FirstOrDefault())
				{
					case "click": Click(word[1]); break;
					case "mouse":
						// The button stays down and the cursor stays put until a later release or
						// mouse command, so "mouse 700 300" then "run 1" holds the button for 60
						// frames.
						Input.leftButton = true;
						Input.mousePosition = new Vector3(Number(word[1]), Number(word[2]), 0);
						break;
					case "release": Input.leftButton = false; break;
					case "run": Run(Number(word[1])); break;
					case "show": Show(); break;
					case null: break;
					default: Console.WriteLine("Commands: click METHOD, mouse X Y, release, run SECONDS, show"); break;
				}
			}catch(Exception e){
				// The engine logs a script's exception and goes on.
				Console.WriteLine(e.GetType().Name + ": " + e.Message);
			}
		}
	}

	/// <summary>
	/// InvariantCulture makes "0.5" parse the same under every system locale.
	/// </summary>
	static float Number(string s) { return float.Parse(s, CultureInfo.InvariantCulture); }

	public static void Register()
	{
		Engine.scenes["GameStart"] = GameStart;
		Engine.scenes["Gameplay"] = Gameplay;
		Engine.scenes["GameOver"] = GameOver;
		Engine.scenes["Instructions"] = Instructions;
		Engine.scenes["Credits"] = Credits;
	}

	/// <summary>Calls the public method on the first behaviour in the scene that has one, as its button would, then runs a frame.</summary>
	public static void Click(string method)
	{
		// Active objects are searched in Engine.objects order, which is creation order, and each
		// object's components in the order they were added; GetMethod with Type.EmptyTypes matches
		// only public parameterless methods, static and inherited ones included.
		MonoBehaviour target = Engine.objects.Where(g => g.activeInHierarchy).SelectMany(g => g.GetComponents<MonoBehaviour>())
			.FirstOrDefault(b => b.GetType().GetMethod(method, Type.EmptyTypes) != null);
		if(target == null)
		{
			Console.WriteLine("Nothing here has " + method);
			return;
		}
		// Invoke is called without DoNotWrapExceptions, so an exception from the method reaches
		// Main wrapped and prints as TargetInvocationException.
		target.GetType().GetMethod(method, Type.EmptyTypes).Invoke(target, null);
		// The frame lets a LoadLevel issued by the method take effect: right after
		// Click("StartGame") the loaded scene is already Gameplay.
		Engine.Frame(1 / 60f);
	}

	public static void Run(float seconds)
	{
		// Frames are seconds × 60 rounded half to even: 0.2 gives 12 frames, 0.35 gives 21, 0.375
		// gives 22 (22.5 rounds down to even), and anything under 1/120 s runs none.
		for(int i = 0; i < Math.Round(seconds * 60); i++)
		{
			Engine.Frame(1 / 60f);
		}
	}

	public static void Show()
	{
		// loadedLevelName changes only when a Frame performs the load, so between LoadLevel and
		// the next frame the old scene's name is printed.
		Console.WriteLine("Scene " + Application.loadedLevelName);
		// Prefabs were taken out of Engine.objects and are not listed; children get their own
		// lines, and objects under an inactive parent are skipped.
		foreach(GameObject g in Engine.objects.Where(g => g.activeInHierarchy))
		{
			Vector3 p = g.transform.position;
			string line = string.Format(CultureInfo.InvariantCulture, "  {0} ({1:F1}, {2:F1})", g.name, p.x, p.y);
			if(g.GetComponent<Text>() != null) line += " text \"" + g.GetComponent<Text>().text + "\"";
			if(g.GetComponent<SpriteRenderer>()?.sprite != null) line += " sprite " + g.GetComponent<SpriteRenderer>().sprite.name;
			if(g.GetComponent<LineRenderer>() != null) line += " vertices " + g.GetComponent<LineRenderer>().positionCount;
			if(g.GetComponent<AudioSource>()?.clip != null) line += " music " + g.GetComponent<AudioSource>().clip.name;
			Console.WriteLine(line);
		}
	}

	/// <summary>
	/// The new object joins Engine.objects in its constructor, so it is in the scene until
	/// Engine.Prefab removes it; setting a parent does not move it.
	/// </summary>
	static GameObject Make(string name, Transform parent = null)
	{
		GameObject g = new GameObject(name);
		g.transform.parent = parent;
		return g;
	}

	static Text Label(string name, string text, Transform parent = null)
	{
		Text label = Make(name, parent).AddComponent<Text>();
		label.text = text;
		return label;
	}

	static Sprite[] Art(params string[] names) { return names.Select(n => new Sprite { name = n }).ToArray(); }

	/// <summary>Every scene has a music player; the first one lives on and the copies remove themselves.</summary>
	static void Music(AudioClip clip)
	{
		GameObject player = Make("MusicPlayer");
		player.AddComponent<AudioSource>();
		player.AddComponent<GameMusicSingleton>();
		// The clip goes to MusicManager; the AudioSource on MusicPlayer is left without one here.
		Make("MusicManager").AddComponent<MusicManager>().musicClip = clip;
	}

	static GameObject Effect(string name)
	{
		GameObject effect = Make(name);
		// The tests find an effect copied from this still present 0.9 s after it appears and gone
		// by 1.1 s.
		effect.AddComponent<DestroyExplosions>().anim = new AnimationClip { name = name, length = 1 };
		// Out of the scene, the prefab itself gets no messages and no contacts; only its
		// Instantiate copies run.
		return Engine.Prefab(effect);
	}

	static GameObject Prefab(string name, string tag, float radius)
	{
		GameObject g = Make(name);
		g.tag = tag;
		// Two colliders touch when their centres are closer than the sum of radius × localScale.x,
		// e.g. a knife (0.3) and a brick at scale 1 (0.6) closer than 0.9.
		g.AddComponent<Collider2D>().radius = radius;
		g.AddComponent<SpriteRenderer>().sprite = Art(name)[0];
		return Engine.Prefab(g);
	}

	/// <summary>A walking brick: faces the centre, grows with distance, and has a Brick for health and damage.</summary>
	static T Brick<T>(string name, float maxHP) where T : Component, new()
	{
		GameObject g = Prefab(name, "Brick", 0.6f);
		g.AddComponent<FaceCenter>();
		g.AddComponent<Scalable>();
		T walker = g.AddComponent<T>();
		// When T is itself a Brick, as for the four special bricks the tests inspect, the walker
		// carries health and damage; otherwise a plain Brick is added beside it.
		Brick brick = walker as Brick ?? g.AddComponent<Brick>();
		brick.maxHP = maxHP;
		// Every walking brick deals 10; the tests see a Dumibrick reaching the centre take the
		// player from 100 to 90.
		brick.dmg = 10;
		brick.explosion = explosion;
		brick.playerHitExplosion = playerHitExplosion;
		return walker;
	}

	public static void GameStart()
	{
		Music(menuMusic);
		Make("Title").AddComponent<Jiggle>();
		// GuestView, UserView and the sign-out label all hang under MenuCanvas, so deactivating
		// the canvas hides both views.
		GameStartManager menu = Make("Menu").AddComponent<GameStartManager>();
		menu.menuCanvasGO = Make("MenuCanvas");
		menu.isGuestGO = Label("GuestView", "Playing as a guest", menu.menuCanvasGO.transform).gameObject;
		menu.isUserGO = Make("UserView", menu.menuCanvasGO.transform);
		menu.signOutText = Label("SignOutText", "", menu.isUserGO.transform);
	}

	public static void Gameplay()
	{
		Music(gameMusic);
		GameObject camera = Make("Main Camera");
		camera.tag = "MainCamera";
		camera.transform.position = new Vector3(0, 0, -10);
		camera.AddComponent<Camera>();
		CameraController spin = camera.AddComponent<CameraController>();
		spin.speedInterval = new Vector2(0.1f, 0.4f);
		spin.bigSpeedMultiplier = 3;
		spin.timeInterval = new Vector2(2, 5);
		spin.bigChangeInterval = new Vector2(3, 6);

		GameManager game = Make("_GameManager").AddComponent<GameManager>();
		game.settings = new GameManager.GameSettings { baseBrickSpeed = 2 };
		// Spawned bricks, fragments and explosions are parented under these holders, which is how
		// the tests count them.
		game.brickHolder = Make("Bricks").transform;
		game.bossBrickHolder = Make("SpecialBricks").transform;
		game.fragmentHolder = Make("Fragments").transform;
		game.explosionsHolder = Make("Explosions").transform;
		game.brickSpawnTime = new Vector2(1, 2);
		game.bossBrickSpawnTime = new Vector2(3, 6);
		// With only useFentebexBrick set, the tests see only Morcobrick clones spawn, and none
		// once it is cleared too.
		game.usePelvetraBrick = game.useSelsatiaBrick = game.useFentebexBrick = game.useNorlaroBrick = true;
		game.timerText = Label("Timer", "0.00");

		// These must come before any Brick call below, which copies them into each prefab;
		// otherwise the bricks would get the previous build's effects or null.
		explosion = Effect("BrickExplosion");
		playerHitExplosion = Effect("PlayerHitExplosion");
		game.brickPrefab = Brick<NormalBrick>("NormalBrick", 1).gameObject;

		// The fragment gets a plain Brick with damage 5 and its default maxHP, and no FaceCenter
		// or Scalable.
		GameObject fragment = Prefab("Dumifragment", "Fragment", 0.3f);
		fragment.AddComponent<Dumifragment>().moveSpeed = 6;
		Brick fragmentBrick = fragment.AddComponent<Brick>();
		fragmentBrick.dmg = 5;
		fragmentBrick.explosion = explosion;
		fragmentBrick.playerHitExplosion = playerHitExplosion;
		Dumibrick dumi = Brick<Dumibrick>("Dumibrick", 3);
		dumi.fragmentPrefab = fragment;
		// The tests expect 2 to 4 fragments from one killed Dumibrick.
		dumi.rangeOfFragments = new Vector2(2, 5);

		Iulibrick iuli = Brick<Iulibrick>("Iulibrick", 3);
		iuli.timeBetweenTeleports = 3;
		iuli.AExplosion = Effect("TeleportOut");
		iuli.BExplosion = Effect("TeleportIn");

		Morcosmall small = Brick<Morcosmall>("Morcosmall", 1);
		small.moveSpeed = 1.5f;
		// Brick already took the Morcosmall prefab out of the scene before this child existed, so
		// the trail must be removed on its own; Instantiate still copies it with each small brick.
		Engine.Prefab(Make("FentebexTrail", small.transform));
		GameObject spawner = Engine.Prefab(Make("SmallBrickSpawner"));
		spawner.AddComponent<SmallBrickSpawner>().smallBrickPrefab = small.gameObject;
		Morcobrick morco = Brick<Morcobrick>("Morcobrick", 3);
		morco.brickSpawnerPrefab = spawner;

		Razvabrick razva = Brick<Razvabrick>("Razvabrick", 3);
		razva.pushBackDistance = 100;
		razva.PushBackParticles = Effect("PushBackParticles");
		// The order fixes the indexes the tests use: 0 Dumibrick, 1 Iulibrick, 2 Morcobrick, 3
		// Razvabrick.
		game.bossBrickPrefab = new[] { dumi.gameObject, iuli.gameObject, morco.gameObject, razva.gameObject };

		GameObject knife = Prefab("Knife", "Knife", 0.3f);
		Knife knifeScript = knife.AddComponent<Knife>();
		knifeScript.moveSpeed = 6;
		knifeScript.knifeExplosion = Effect("KnifeExplosion");

		GameObject player = Make("Player");
		// The player stays in the scene at the origin, so a brick reaches it once closer than 1.5
		// plus its own scaled radius.
		player.AddComponent<Collider2D>().radius = 1.5f;
		PlayerController pc = player.AddComponent<PlayerController>();
		pc.playerModel = Make("PlayerModel", player.transform).transform;
		pc.playerModel.gameObject.AddComponent<SpriteRenderer>();
		pc.knifePrefab = knife;
		pc.knivesHolder = Make("Knives").transform;
		pc.knifeSpawnPoint = Make("KnifeSpawnPoint", player.transform).transform;
		pc.steelBeam = Make("SteelBeam", player.transform);
		pc.steelBeam.AddComponent<SteelBeam>();
		// Radius 8 reaches brick centres up to 8.6 away at scale 1, but only while active, since
		// contacts skip inactive objects.
		pc.steelBeam.AddComponent<Collider2D>().radius = 8;
		pc.sayanWaves = Make("SayanWaves", player.transform);
		pc.sayanFlame = Make("SayanFlame", player.transform);
		// All three start hidden, and GameObject.Find skips them until they are activated.
		foreach(GameObject g in new[] { pc.steelBeam, pc.sayanWaves, pc.sayanFlame }) g.SetActive(false);
		// The tests read the player's health as this line's vertex count: 100 at the start, 88
		// after one hit of 12.
		pc.playerHPLine = Make("HealthArc", player.transform).AddComponent<LineRenderer>();
		pc.blackSprite = Art("PlayerIdle", "PlayerHalfReload", "PlayerThrown");
		pc.sayanSprite = Art("ChargedIdle", "ChargedHalfReload", "ChargedThrown");
		pc.sayanSpinSprite = Art("PlayerSpin")[0];
		pc.wallSprite = Art("Wall90", "Wall70", "Wall50", "Wall30", "Wall10");
		pc.wall = Make("Wall").AddComponent<SpriteRenderer>();
		pc.wall.sprite = Art("Wall")[0];
		// The tests see the wall's rotation equal the camera's after every frame.
		pc.wall.gameObject.AddComponent<DoNotRotate>();
		pc.attackDelay = 0.3f;
		pc.sayanRotationSpeed = 7;
	}

	public static void GameOver()
	{
		Music(menuMusic);
		GameOverManager over = Make("GameOverManager").AddComponent<GameOverManager>();
		over.scoreText = Label("Score", "");
		over.signInPart = Label("SignInPart", "Sign in to send your score").gameObject;
		// The tests find it shown after the first frame for a guest and hidden for a signed-in
		// user.
		over.signInPart.SetActive(false);
	}

	public static void Instructions()
	{
		Music(menuMusic);
		Label("Instructions", "Hold the mouse button to throw knives at the cursor. When charged, spin to clear the bricks.");
		Make("InstructionsManager").AddComponent<InstructionsManager>();
	}

	public static void Credits()
	{
		Music(menuMusic);
		CreditsManager credits = Make("CreditsManager").AddComponent<CreditsManager>();
		credits.playerModel = Make("PlayerModel").transform;
		credits.playerModel.gameObject.AddComponent<SpriteRenderer>().sprite = Art("PlayerSpin")[0];
		// The tests measure the model turning 70 degrees in 0.1 s with this value.
		credits.sayanRotationSpeed = 7;
	}
}
