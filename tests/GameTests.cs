/*
 * Drives the example's scene builders through the stub engine with xUnit: each test loads a scene
 * (LoadLevel plus one frame), then steps 1/60 s frames, spawns prefab copies, clicks behaviour
 * methods by name and checks positions, sprite names, counts and printed text. The engine's lists,
 * the signed-in user, GameManager.finalScore and the leaderboard table are static and live across
 * tests, so parallel runs are off and every test loads its own scene, which destroys the previous
 * scene's root objects. Capture swaps the console so sign-in names can be fed in and printed lines
 * read back.
 */
using System.IO;
using System.Linq;
using GameJolt.API;
using GameJolt.API.Core;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Each test loads the example's scenes and drives them as the example does.</summary>
public class GameTests {
	/// <summary>
	/// Runs once before the first test; without it Load would find no builder for the scene name.
	/// </summary>
	static GameTests() { Scenes.Register(); }

	/// <summary>Records whether the menu canvas was shown whenever a line was written.</summary>
	class Output : StringWriter {
		/// <summary>
		/// Stays true once any line was written while MenuCanvas was active, since Find skips
		/// inactive objects.
		/// </summary>
		public bool menuShown;
		public override void WriteLine(string line) { menuShown |= GameObject.Find("MenuCanvas") != null; base.WriteLine(line); }
	}

	/// <summary>
	/// The default empty input makes ReadLine return null, which the sign-in treats as failure;
	/// only Out is restored, in finally so a failing act still restores it.
	/// </summary>
	static Output Capture(System.Action act, string input = "")
	{
		Output output = new Output();
		TextWriter console = System.Console.Out;
		System.Console.SetOut(output);
		System.Console.SetIn(new StringReader(input));
		try { act(); } finally { System.Console.SetOut(console); }
		return output;
	}

	/// <summary>
	/// The user is set on the Manager singleton, which outlives scene loads, before the frame that
	/// builds the scene; the button is released so a hold from an earlier test does not carry over.
	/// </summary>
	static void Load(string scene, string user = null)
	{
		MonoSingleton<Manager>.Instance.CurrentUser = user == null ? null : new User { Name = user };
		Input.leftButton = false;
		Application.LoadLevel(scene);
		Engine.Frame(1 / 60f);
	}

	/// <summary>
	/// Searches scene objects only, in creation order; prefabs are outside Engine.objects, and
	/// First throws when no object has a T.
	/// </summary>
	static T Get<T>() where T : Component { return Engine.objects.Select(g => g.GetComponent<T>()).First(c => c != null); }
	static GameObject[] Named(string name) { return Engine.objects.Where(g => g.name == name).ToArray(); }
	/// <summary>
	/// The holder is found by name among active objects and its direct children returned; a missing
	/// holder throws NullReferenceException.
	/// </summary>
	static GameObject[] Under(string holder) { return Engine.objects.Where(g => g.transform.parent == GameObject.Find(holder).transform).ToArray(); }
	static bool Shown(string name) { return GameObject.Find(name) != null; }
	static string Sprite(Component c) { return c.GetComponent<SpriteRenderer>().sprite.name; }
	static float Distance(GameObject g) { return g.transform.position.magnitude; }

	static GameObject Spawn(GameObject prefab, float x, float y) { return Object.Instantiate(prefab, new Vector3(x, y, 0), Quaternion.identity); }
	static GameObject Special(int index, float x, float y) { return Spawn(Get<GameManager>().bossBrickPrefab[index], x, y); }

	/// <summary>A thrown knife reaches the brick.</summary>
	static void Hit(GameObject brick)
	{
		// The copy lies on the brick, so this frame's Contacts sees the overlap right after the
		// knife's Awake and Start.
		Spawn(Get<PlayerController>().knifePrefab, brick.transform.position.x, brick.transform.position.y);
		Engine.Frame(1 / 60f);
	}

	/// <summary>Gameplay with no new bricks and a still camera, cursor at the player's right.</summary>
	static void Calm()
	{
		Load("Gameplay");
		Get<GameManager>().enabled = false;
		Get<CameraController>().enabled = false;
		Camera.main.transform.rotation = Quaternion.identity;
		// Screen (700, 300) maps to world x = (700 − 400) / 60 = 5, y = 0: straight to the
		// player's right with the camera unrotated.
		Input.mousePosition = new Vector3(700, 300, 0);
	}

	[Fact]
	public void MenuShowsGuestOrUserViewAndOpensScenes()
	{
		Load("GameStart");
		Assert.True(Shown("GuestView") && !Shown("UserView"));
		Load("GameStart", "ann");
		Assert.True(!Shown("GuestView") && Shown("UserView"));
		Assert.Equal("ann", Get<GameStartManager>().signOutText.text);
		// GameStart is reloaded before each click so every button is pressed from the menu.
		foreach(var (button, scene) in new[] { ("StartGame", "Gameplay"), ("ShowInstructions", "Instructions"), ("ShowCredits", "Credits") })
		{
			Load("GameStart");
			Scenes.Click(button);
			Assert.Equal(scene, Application.loadedLevelName);
		}
	}

	[Fact]
	public void SignInWithANameAndSignOut()
	{
		Load("GameStart");
		// "ann" answers the name prompt; menuShown false means the canvas was hidden whenever the
		// sign-in printed.
		Output window = Capture(() => Scenes.Click("ShowSignIn"), "ann\n");
		Assert.False(window.menuShown);
		Assert.True(Shown("MenuCanvas") && Shown("UserView") && !Shown("GuestView"));
		Assert.Equal("You are logged in as ann", Get<GameStartManager>().signOutText.text);
		Scenes.Click("SignOut");
		Assert.Null(MonoSingleton<Manager>.Instance.CurrentUser);
		Assert.True(Shown("GuestView") && !Shown("UserView"));
		// An empty line fails the sign-in and leaves the guest view.
		Capture(() => Scenes.Click("ShowSignIn"), "\n");
		Assert.Null(MonoSingleton<Manager>.Instance.CurrentUser);
		Assert.True(Shown("MenuCanvas") && Shown("GuestView") && !Shown("UserView"));
	}

	[Fact]
	public void LeaderboardsHideTheMenuAndListBestFirst()
	{
		// Each GameOver load with user "board" sends that score, adding 10.00 and 30.00 rows.
		foreach(float score in new[] { 10f, 30f })
		{
			GameManager.finalScore = score;
			Load("GameOver", "board");
		}
		Load("GameStart");
		Output table = Capture(() => Scenes.Click("ShowLeaderboards"));
		Assert.False(table.menuShown);
		Assert.True(Shown("MenuCanvas"));
		string text = table.ToString();
		// The table may hold rows from other tests, so only the order is checked: 30 before 10.
		Assert.True(text.IndexOf("board  30.00 seconds") < text.IndexOf("board  10.00 seconds"), text);
	}

	[Fact]
	public void BricksSpawnOnTheCircleAndTheTimerCounts()
	{
		Load("Gameplay");
		GameObject normal = null, special = null;
		// Frame 1 was the load, so counting starts at 2; the loop stops once a special brick
		// exists, within about ten seconds.
		for(int frame = 2; frame < 600 && special == null; frame++)
		{
			Engine.Frame(1 / 60f);
			normal = normal ?? Under("Bricks").FirstOrDefault();
			special = Under("SpecialBricks").FirstOrDefault();
			// After frame n the timer reads n / 60 in two decimals: frame 2 gives "0.03", frame 60
			// "1.00".
			Assert.Equal((frame / 60f).ToString("F2"), Get<GameManager>().timerText.text);
		}
		// Special bricks appear 40 from the centre on their spawn frame, while the first normal
		// brick has already walked inward.
		Assert.Equal(40, Distance(special), 3);
		Assert.Contains(special.GetComponent<Brick>().GetType().Name, new[] { "Dumibrick", "Iulibrick", "Morcobrick", "Razvabrick" });
		Assert.Equal("NormalBrick(Clone)", normal.name);
		Assert.InRange(Distance(normal), 30, 40);
	}

	[Fact]
	public void HoldingTheButtonAimsAndThrowsKnivesTowardTheCursor()
	{
		Calm();
		PlayerController player = Get<PlayerController>();
		Input.leftButton = true;
		Engine.Frame(1 / 60f);
		// After one held frame the model's down direction points at the cursor on +x, within 2
		// degrees.
		Assert.Equal(0, Vector3.Angle(-player.playerModel.up, new Vector3(1, 0, 0)), 2);
		while(Under("Knives").Length == 0) Engine.Frame(1 / 60f);
		Assert.Equal("PlayerThrown", Sprite(player.playerModel));
		// 12 frames after the throw the sprite shows half reload and the first knife flies along
		// +x.
		Scenes.Run(0.2f);
		Assert.Equal("PlayerHalfReload", Sprite(player.playerModel));
		Vector3 knife = Under("Knives")[0].transform.position;
		Assert.True(knife.x > 2 && System.Math.Abs(knife.y) < 0.01f, knife.x + "," + knife.y);
		Scenes.Run(0.95f);
		// 1.15 s after the first throw, four knives exist.
		Assert.Equal(4, Under("Knives").Length);
		Input.leftButton = false;
		Engine.Frame(1 / 60f);
		Assert.Equal("PlayerIdle", Sprite(player.playerModel));
	}

	[Fact]
	public void AKnifeHitDamagesAndIsSpentUntilTheBrickDies()
	{
		Calm();
		// Iulibrick has 3 HP, and (10, 10) keeps it off the player.
		GameObject brick = Special(1, 10, 10);
		Hit(brick);
		Assert.Equal(2, brick.GetComponent<Brick>().GetHP());
		Assert.Empty(Named("Knife(Clone)"));
		Hit(brick);
		Assert.True(brick != null);
		Assert.Empty(Under("Explosions"));
		Hit(brick);
		// The destroyed object compares equal to null although the variable still holds it.
		Assert.True(brick == null);
		Assert.Equal("BrickExplosion(Clone)", Assert.Single(Under("Explosions")).name);
	}

	[Fact]
	public void BricksReachingThePlayerCostHealthUntilGameOver()
	{
		Load("Gameplay");
		PlayerController player = Get<PlayerController>();
		// Editing the prefab changes every later clone, since Instantiate copies component fields.
		Get<GameManager>().brickPrefab.GetComponent<Brick>().dmg = 12;
		// Expected walls for HP 88, 76, 64, 52, 40, 28, 16 and 4.
		string[] wall = { "Wall90", "Wall90", "Wall70", "Wall70", "Wall50", "Wall30", "Wall30", "Wall10" };
		for(int hit = 1; hit <= 8; hit++)
		{
			Spawn(Get<GameManager>().brickPrefab, 0, 0);
			Engine.Frame(1 / 60f);
			Assert.Equal(100 - 12 * hit, player.playerHPLine.positionCount);
			Assert.Equal(wall[hit - 1], player.wall.sprite.name);
		}
		Assert.Equal("PlayerHitExplosion(Clone)", Named("PlayerHitExplosion(Clone)")[0].name);
		// The ninth hit takes HP from 4 to below zero.
		Spawn(Get<GameManager>().brickPrefab, 0, 0);
		Engine.Frame(1 / 60f);
		Assert.Equal(9 / 60f, GameManager.finalScore, 4);
		// LoadLevel only takes effect at the start of a frame, hence one more frame before
		// checking the scene.
		Engine.Frame(1 / 60f);
		Assert.Equal("GameOver", Application.loadedLevelName);
	}

	[Fact]
	public void SpinModeChargesAndItsBeamExplodesBricks()
	{
		Calm();
		PlayerController player = Get<PlayerController>();
		// With sayanDelay 1, one second after the first click shows the charge: waves visible and
		// the charged sprite.
		player.sayanDelay = 1;
		Scenes.Click("GoSuperSayan");
		Assert.False(Shown("SteelBeam"));
		Scenes.Run(1);
		Assert.True(Shown("SayanWaves"));
		Assert.Equal("ChargedIdle", Sprite(player.playerModel));
		Scenes.Click("GoSuperSayan");
		player.sayanDelay = 30;
		Assert.True(Shown("SteelBeam") && Shown("SayanFlame"));
		Assert.Equal("PlayerSpin", Sprite(player.playerModel));
		// At 5 units the Dumibrick lies inside the beam's radius 8, so the spin destroys it
		// without fragments.
		GameObject brick = Special(0, 5, 0);
		Scenes.Run(0.5f);
		Assert.True(brick == null);
		Assert.Empty(Under("Fragments"));
		Vector3 up = player.playerModel.up;
		Scenes.Run(0.1f);
		// 70 degrees over 6 frames.
		Assert.Equal(70, Vector3.Angle(up, player.playerModel.up), 1);
		Scenes.Run(1.5f);
		// By 2.1 s after the spin began, beam, waves and flame are hidden again.
		Assert.False(Shown("SteelBeam") || Shown("SayanWaves") || Shown("SayanFlame"));
		Assert.Equal("PlayerIdle", Sprite(player.playerModel));
	}

	[Fact]
	public void DumibrickSplitsIntoFragmentsOnlyWhenKilledByDamage()
	{
		Calm();
		// A Dumibrick spawned on the player deals its 10 damage and leaves no fragments.
		Special(0, 0, 0);
		Engine.Frame(1 / 60f);
		Assert.Equal(90, Get<PlayerController>().playerHPLine.positionCount);
		Assert.Empty(Under("Fragments"));
		GameObject dumi = Special(0, 10, 10);
		for(int i = 0; i < 3; i++) Hit(dumi);
		GameObject[] fragments = Under("Fragments");
		// rangeOfFragments (2, 5) gives 2 to 4.
		Assert.InRange(fragments.Length, 2, 4);
		Assert.All(fragments, f => Assert.Equal("Fragment", f.tag));
		Scenes.Run(0.1f);
		// After 0.1 s, a normal brick dropped on a fragment and the fragment destroy each other,
		// and one knife kills fragments[1].
		GameObject fragment = fragments[0], brick = Spawn(Get<GameManager>().brickPrefab, fragment.transform.position.x, fragment.transform.position.y);
		Hit(fragments[1]);
		Assert.True(brick == null && fragment == null && fragments[1] == null);
	}

	[Fact]
	public void IulibrickTeleportsInwardOnlyBeyondThirtyPercentOfTheRadius()
	{
		Calm();
		// With the spawn radius 40, 30% is 12: the brick at 20 may teleport, the one at 10 may
		// not.
		GameObject far = Special(1, 20, 0), near = Special(1, 0, -10);
		float farDistance = 20, nearDistance = 10;
		int teleports = 0;
		for(int frame = 0; frame < 240; frame++)
		{
			Engine.Frame(1 / 60f);
			// Any one-frame drop over 0.1 counts as a teleport.
			if(farDistance - Distance(far) > 0.1f)
			{
				teleports++;
				// The jump lands at 90% of the old distance, e.g. 20 to 18, with TeleportIn at the
				// new spot and TeleportOut at the old distance.
				Assert.Equal(0.9f * farDistance, Distance(far), 3);
				Assert.Equal(far.transform.position, Named("TeleportIn(Clone)")[0].transform.position);
				Assert.Equal(farDistance, Distance(Named("TeleportOut(Clone)")[0]), 3);
			}
			Assert.True(nearDistance - Distance(near) < 0.1f);
			farDistance = Distance(far);
			nearDistance = Distance(near);
		}
		// 240 frames is 4 s, and exactly one jump is expected.
		Assert.Equal(1, teleports);
	}

	[Fact]
	public void MorcobrickLeavesARingOfSmallBricksThatWalkInTogether()
	{
		Calm();
		GameObject morco = Special(2, 0, -10);
		for(int i = 0; i < 3; i++) Hit(morco);
		float radius = Distance(morco);
		Scenes.Run(0.35f);
		GameObject[] ring = Named("Morcosmall(Clone)");
		Assert.Equal(3, ring.Length);
		// After 0.35 s three small bricks stand on the dead brick's circle, the first 30 degrees
		// round from it.
		Assert.Equal(30, Vector3.Angle(morco.transform.position, ring[0].transform.position), 1);
		Vector3 up = ring[0].transform.up;
		Engine.Frame(1 / 60f);
		// 700 degrees a second is about 11.67 per frame.
		Assert.Equal(700 / 60f, Vector3.Angle(up, ring[0].transform.up), 1);
		Assert.All(ring, small => Assert.Equal(radius, Distance(small), 3));
		Scenes.Run(1);
		ring = Named("Morcosmall(Clone)");
		// One more second brings three more, six in all, on one smaller circle, each facing the
		// centre.
		Assert.Equal(6, ring.Length);
		Assert.All(ring, small => {
			Assert.Equal(Distance(ring[0]), Distance(small), 3);
			Assert.True(Distance(small) < radius - 0.1f);
			Assert.Equal(0, Vector3.Angle(-small.transform.up, -small.transform.position), 1);
		});
		Hit(ring[0]);
		// Killing a small brick leaves its FentebexTrail behind with no parent; it lasts between
		// 3.9 and 4.1 s.
		GameObject trail = Named("FentebexTrail").Single(t => t.transform.parent == null);
		Scenes.Run(3.9f);
		Assert.True(trail != null);
		Scenes.Run(0.2f);
		Assert.True(trail == null);
	}

	[Fact]
	public void RazvabrickIsPushedOutwardByAKnife()
	{
		Calm();
		GameObject razva = Special(3, 10, 0);
		Engine.Frame(1 / 60f);
		Vector3 before = razva.transform.position;
		Hit(razva);
		// In the hit frame the knife pushes it 100/60 outward and its walk brings it 2/60 back, a
		// net 1.633 along +x.
		Assert.Equal(before.x + 100 / 60f - 2 / 60f, razva.transform.position.x, 3);
		Assert.Equal(0, razva.transform.position.y, 3);
	}

	[Fact]
	public void TheCameraSpinsAtChangingSpeedsAndDoNotRotateFollowsIt()
	{
		Load("Gameplay");
		Get<GameManager>().enabled = false;
		Transform camera = Camera.main.transform, wall = Get<DoNotRotate>().transform;
		float last = 0;
		int changes = 0, left = 0, right = 0;
		for(int frame = 0; frame < 1800; frame++)
		{
			double before = System.Math.Atan2(camera.up.x, camera.up.y);
			Engine.Frame(1 / 60f);
			// Per-frame turn in degrees wrapped into [−180, 180): before 179 and after −179 give
			// (358 + 540) % 360 − 180 = −2.
			float turn = (float)((before - System.Math.Atan2(camera.up.x, camera.up.y)) * 180 / System.Math.PI + 540) % 360 - 180;
			// Counts frames whose turn rate differs from the last by over 0.01 degrees; left and
			// right count each direction.
			changes += System.Math.Abs(turn - last) > 0.01f ? 1 : 0;
			left += turn > 0 ? 1 : 0;
			right += turn < 0 ? 1 : 0;
			last = turn;
			Assert.Equal(camera.rotation, wall.rotation);
		}
		Assert.True(changes > 2 && left > 0 && right > 0);
	}

	[Fact]
	public void BricksFaceTheCentreAndGrowEffectsGoAndTheTitleJiggles()
	{
		Calm();
		GameObject[] bricks = { Spawn(Get<GameManager>().brickPrefab, 30, 5), Spawn(Get<GameManager>().brickPrefab, -4, -1) };
		Engine.Frame(1 / 60f);
		Assert.All(bricks, b => Assert.Equal(0, Vector3.Angle(-b.transform.up, -b.transform.position), 1));
		// The far brick's scale is 2 × distance / 40, about 1.52 at 30.4; the near one, about 4.1
		// away, keeps 1.
		Assert.Equal(2 * Distance(bricks[0]) / 40, bricks[0].transform.localScale.x, 4);
		Assert.Equal(1, bricks[1].transform.localScale.x);
		Hit(bricks[0]);
		GameObject effect = Under("Explosions")[0];
		Scenes.Run(0.9f);
		Assert.True(effect != null);
		Scenes.Run(0.2f);
		// The explosion lasts between 0.9 and 1.1 s.
		Assert.True(effect == null);
		Load("GameStart");
		Transform title = GameObject.Find("Title").transform;
		float farthest = 0;
		for(int frame = 0; frame < 120; frame++)
		{
			Engine.Frame(1 / 60f);
			farthest = System.Math.Max(farthest, title.position.magnitude);
		}
		// Over 2 s the title moves between 0.1 and 1.2 from the origin at its farthest.
		Assert.InRange(farthest, 0.1f, 1.2f);
	}

	[Fact]
	public void GameOverShowsTheScoreAndSendsItOnceSignedIn()
	{
		GameManager.finalScore = 12.345f;
		Load("GameOver");
		// 12.345f shows as "12.35 seconds".
		Assert.Equal("12.35 seconds", Get<GameOverManager>().scoreText.text);
		Assert.True(Shown("SignInPart"));
		Capture(() => Scenes.Click("ShowSignIn"), "\n");
		Assert.True(Shown("SignInPart"));
		Capture(() => Scenes.Click("ShowSignIn"), "cat\n");
		Assert.False(Shown("SignInPart"));
		GameManager.finalScore = 7;
		// A signed-in user's score is sent on load and the sign-in part stays hidden.
		Load("GameOver", "dan");
		Assert.False(Shown("SignInPart"));
		Scenes.Click("GoBackToMenu");
		Assert.Equal("GameStart", Application.loadedLevelName);
		string table = Capture(() => Scenes.Click("ShowLeaderboards")).ToString();
		// cat's 12.35 was sent after signing in on the GameOver screen.
		Assert.Contains("cat  12.35 seconds", table);
		Assert.Contains("dan  7.00 seconds", table);
	}

	[Fact]
	public void CreditsSpinThePlayerAndThePagesGoBackToTheMenu()
	{
		Load("Credits");
		Transform model = Get<CreditsManager>().playerModel;
		Vector3 up = model.up;
		Scenes.Run(0.1f);
		Assert.Equal(70, Vector3.Angle(up, model.up), 1);
		foreach(string page in new[] { "Credits", "Instructions" })
		{
			Load(page);
			Scenes.Click("GoBackToMenu");
			Assert.Equal("GameStart", Application.loadedLevelName);
		}
	}

	[Fact]
	public void OneMusicPlayerRestartsOnlyForADifferentClip()
	{
		Load("GameStart");
		GameObject player = GameObject.Find("MusicPlayer");
		// Instructions uses the same menu clip, so nothing is printed and the first player is
		// kept.
		Assert.Empty(Capture(() => Load("Instructions")).ToString());
		Assert.Same(player, Assert.Single(Named("MusicPlayer")));
		// Gameplay's other clip restarts that same player, printing one Music line.
		Assert.Equal("Music: GameplayMusic", Capture(() => Load("Gameplay")).ToString().Trim());
		Assert.Same(player, Assert.Single(Named("MusicPlayer")));
		Assert.Equal("GameplayMusic", player.GetComponent<AudioSource>().clip.name);
	}

	[Fact]
	public void OnlyFlaggedSpecialBricksSpawn()
	{
		foreach(bool fentebex in new[] { true, false })
		{
			// The builder changes the flags before the first Awake and Start, which the same frame
			// sends after the builder returns.
			Engine.scenes["Flags"] = () => {
				Scenes.Gameplay();
				GameManager game = Get<GameManager>();
				game.usePelvetraBrick = game.useSelsatiaBrick = game.useNorlaroBrick = false;
				game.useFentebexBrick = fentebex;
			};
			Load("Flags");
			// 13 s spans several special-brick spawn times of 3 to 6 s.
			Scenes.Run(13);
			Assert.Equal(fentebex, Under("SpecialBricks").Any());
			Assert.All(Under("SpecialBricks"), b => Assert.Equal("Morcobrick(Clone)", b.name));
		}
	}
}
