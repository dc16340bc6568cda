// The start: the engine host's part. Builds the scripts' objects in code (art and sound are blank
// placeholders) and plays frames on the stand-in engine from typed commands.
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public static class Program
{
	/// <summary>
	/// Public so code outside Build can reach the menu; Build sets it again on every load, so it
	/// names the current scene's PauseMenu.
	/// </summary>
	public static PauseMenu menu;
	/// <summary>
	/// Kept for Status; each load replaces them with the rebuilt scene's objects.
	/// </summary>
	static GameController gc;
	static TransitionHandler th;
	static GameObject player, pausePanel, gameOverMenu;

	public static void Main()
	{
		// Invariant culture makes float.Parse take a point as the decimal sign and makes Status
		// print points, whatever the machine's settings.
		CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
		// Stored rather than called once: Engine.Load calls builder, and Application.LoadLevel
		// goes through Load again, so a restart rebuilds the scene with Build.
		Engine.builder = Build;
		Engine.Load();
		string line;
		// One command per line, until input ends or Quit has set quitRequested.
		while (!Application.quitRequested && (line = System.Console.ReadLine()) != null)
		{
			// Empty entries are dropped, so "run  5" still reads as two words; a blank line gives
			// no words, w[0] throws and the catch below reports it.
			string[] w = line.Split(' ', System.StringSplitOptions.RemoveEmptyEntries);
			try
			{
				switch (w[0])
				{
					case "axis": Input.axes[w[1]] = float.Parse(w[2]); break;
					// A key counts for one frame only, since Input.EndFrame empties keysDown at
					// the end of each Step; Enum.Parse is case-sensitive, so "p" fails where "P"
					// works.
					case "key": Input.keysDown.Add(System.Enum.Parse<KeyCode>(w[1])); break;
					// The button stays held across any number of frames until "mouse up".
					case "mouse" when w[1] == "down": Input.mousePosition = new Vector3(float.Parse(w[2]), float.Parse(w[3]), 0); Input.mouseHeld = true; break;
					case "mouse" when w[1] == "up": Input.mouseHeld = false; break;
					// Only these three names pass the pattern, so no other PauseMenu member can be
					// called; the method is looked up by name on the menu the latest Build made.
					case "click" when w[1] is "Pause" or "Restart" or "Quit": typeof(PauseMenu).GetMethod(w[1]).Invoke(menu, null); break;
					case "run":
						// Stops early once Quit is requested mid-run; at timeScale 1 each step is
						// 0.02 s, so "run 51" moves Time.time by 1.02.
						for (int i = int.Parse(w[1]); i > 0 && !Application.quitRequested; i--)
						{
							Engine.Step();
						}
						System.Console.WriteLine(Status);
						break;
					// An unknown command or a wrong form, such as "mouse" without up or down or
					// "click" on another name, ends here and shares the catch's message.
					default: throw new System.FormatException();
				}
			}
			catch (System.Exception)
			{
				System.Console.WriteLine("can't read: " + line);
			}
		}
	}

	/// <summary>
	/// Counts only live, active objects, so prefabs and hidden objects are left out.
	/// </summary>
	static int Count(string tag) => GameObject.FindGameObjectsWithTag(tag).Length;

	/// <summary>
	/// The 0.## format prints 100 as "100" and 57.5 as "57.5"; kills is the text on screen, not a
	/// number kept here.
	/// </summary>
	static string Status => $"t={Time.time:0.00} player=({player.transform.position.x:0.00},{player.transform.position.y:0.00}) health={gc.health:0.##} puke={gc.puke:0.##} hpBar={gc.hpImage.fillAmount:0.00} pukeBar={gc.pukeImage.fillAmount:0.00} kills={th.killCountText.text} "
			+ $"enemies={Count("Enemy")} bullets={Count("Bullet")} food={Count("Fast food")} hearts={Count("Health")} paused={pausePanel.activeSelf} gameOver={gameOverMenu.activeSelf}";

	/// <summary>
	/// The object is in the scene at once, as GameObject's constructor adds it. The parent is set
	/// first, so x and y are world coordinates: under a parent at x -6, x -5.5 gives a local offset
	/// of 0.5.
	/// </summary>
	static GameObject Go(string name, string tag = "Untagged", GameObject parent = null, float x = 0, float y = 0)
	{
		GameObject g = new GameObject(name) { tag = tag };
		g.transform.parent = parent?.transform;
		g.transform.position = new Vector3(x, y, 0);
		return g;
	}

	/// <summary>
	/// Size is in the object's own units and is scaled by its transform when overlaps are checked;
	/// a trigger on either side of a pair gives trigger messages, two solid boxes give a collision
	/// message.
	/// </summary>
	static GameObject Box(GameObject g, float width, float height, bool trigger)
	{
		Collider2D c = g.AddComponent<Collider2D>();
		c.size = new Vector2(width, height);
		c.isTrigger = trigger;
		return g;
	}

	static GameObject Mover(GameObject g, float speed, float life)
	{
		Move m = g.AddComponent<Move>();
		m.speed = speed;
		m.destroyObject = true;
		m.destroyTime = life;
		return g;
	}

	/// <summary>
	/// A one-clip array, so a random index from 0 up to the length always picks that clip.
	/// </summary>
	static AudioClip[] Clips(string name) => new[] { new AudioClip { name = name } };

	/// <summary>
	/// Puts an unturned copy of the prefab into the live scene at (x, y); the cast is needed as
	/// Instantiate returns Object.
	/// </summary>
	static GameObject Spawn(GameObject prefab, float x, float y) => (GameObject)Object.Instantiate(prefab, new Vector3(x, y, 0), Quaternion.identity);

	// The scene, built in code: canvas, controller, player, enemies, pick-ups, background and boss.
	public static void Build()
	{
		// Order matters: every object is live from the moment Go makes it, and only Engine.Prefab
		// takes it and its children out, so a prefab must be fully set up before it is copied.
		GameObject canvas = Go("Canvas", "Canvas");
		th = canvas.AddComponent<TransitionHandler>();
		// Two slots, one for each background layer set up at the end.
		th.curBackgrounds = new Transform[2];
		th.killCountText = Go("KillCount", parent: canvas).AddComponent<Text>();
		th.killCountText.text = "0";
		GameObject pauseObject = Go("PauseMenu", parent: canvas);
		menu = pauseObject.AddComponent<PauseMenu>();
		// Both menus start hidden, so Find cannot see them until they are shown.
		menu.pauseMenu = pausePanel = Go("PausePanel", parent: pauseObject);
		pausePanel.SetActive(false);
		GameObject meters = Go("Meters", parent: canvas);
		gameOverMenu = Go("GameOverMenu", parent: canvas);
		gameOverMenu.SetActive(false);

		gc = Go("GameController", "GameController").AddComponent<GameController>();
		gc.hpImage = Go("HealthBar", parent: meters).AddComponent<Image>();
		gc.pukeImage = Go("PukeBar", parent: meters).AddComponent<Image>();
		gc.gameOverMenu = gameOverMenu;
		gc.pauseMenu = pauseObject;
		gc.meters = meters;
		gc.bloodExplosion = Engine.Prefab(Go("BloodExplosion"));

		// A solid box: another solid box gives OnCollisionEnter2D, a trigger gives trigger
		// messages.
		player = Box(Go("Player", "Player", x: -6), 1, 1, false);
		PlayerMovement pm = player.AddComponent<PlayerMovement>();
		pm.eatSounds = Clips("Eat");
		pm.hittingPlayer = Clips("Ouch");
		player.AddComponent<AudioSource>();
		player.AddComponent<Rigidbody2D>();
		GameObject mouth = Go("Mouth", parent: player, x: -5.5f);
		mouth.AddComponent<AudioSource>();
		Puke puke = mouth.AddComponent<Puke>();
		puke.playerAnimator = player.AddComponent<Animator>();
		puke.startNormalPuke = Clips("StartPuke");
		puke.startBloodPuke = Clips("StartBloodPuke");
		puke.normalPukeLoop = new AudioClip { name = "PukeLoop" };
		puke.bloodPukeLoop = new AudioClip { name = "BloodPukeLoop" };
		// The group, not the shot, becomes the prefab, so in each copy the shot's parentObj points
		// at that copy's own group once Instantiate remaps fields.
		GameObject group = Go("Puke"), shot = Box(Go("PukeShot", parent: group), 0.3f, 0.3f, true);
		PukeMovement pukeMovement = shot.AddComponent<PukeMovement>();
		pukeMovement.parentObj = group.transform;
		pukeMovement.normalPuke = new[] { Engine.Prefab(Go("PukeParticle")) };
		pukeMovement.bloodPuke = new[] { Engine.Prefab(Go("BloodParticle")) };
		puke.puke = Engine.Prefab(group);
		Go("PukeLoop").AddComponent<AudioSource>();
		GameObject pukeHit = Go("PukeHit");
		pukeHit.AddComponent<AudioSource>();
		pukeHit.AddComponent<PukeHit>().hitSounds = Clips("Splat");
		Go("AudioLoop", "AudioLoop").AddComponent<AudioSource>();

		GameObject arrow = Box(Go("Arrow", "Bullet"), 0.5f, 0.1f, true);
		arrow.AddComponent<Arrow>().arrowPassingBy = Clips("Whoosh");
		arrow.AddComponent<AudioSource>();
		arrow.AddComponent<Rigidbody2D>();
		// One heart prefab, shared by the food spawner and both EnemyHealth components.
		GameObject heart = Engine.Prefab(Box(Mover(Go("Heart", "Health"), 2, 15), 0.5f, 0.5f, true));
		GameObject archer = Box(Go("Archer", "Enemy"), 1, 1, false);
		EnemyAI ai = archer.AddComponent<EnemyAI>();
		ai.arrow = Engine.Prefab(arrow);
		ai.speechBubbles = new[] { Engine.Prefab(Go("SpeechBubble")) };
		ai.shootSounds = Clips("Twang");
		ai.timeOnScreen = 10;
		EnemyHealth archerHealth = archer.AddComponent<EnemyHealth>();
		archerHealth.heart = heart;
		archerHealth.health = 10;
		archer.AddComponent<Animator>();
		archer.AddComponent<AudioSource>();
		archer.AddComponent<Rigidbody2D>();
		// Set up, made a prefab for TransitionHandler to keep, then copied once to (10, 0); the
		// food spawner below stays live itself instead.
		Spawner enemySpawner = Go("EnemySpawner", "Spawner", x: 10).AddComponent<Spawner>();
		enemySpawner.timeBetweenSpawns = 3;
		enemySpawner.objectsToSpawn = new[] { Engine.Prefab(archer) };
		th.enemySpawnerPrefab = Engine.Prefab(enemySpawner.gameObject);
		Spawn(th.enemySpawnerPrefab, 10, 0);
		Spawner foodSpawner = Go("FoodSpawner", x: 10).AddComponent<Spawner>();
		foodSpawner.timeBetweenSpawns = 2;
		foodSpawner.objectsToSpawn = new[] { Engine.Prefab(Box(Mover(Go("Burger", "Fast food"), 2, 15), 0.5f, 0.5f, true)), heart };

		ParalaxBackground background = Go("Background", x: 20).AddComponent<ParalaxBackground>();
		background.backgroundPrefabs = new[] { Engine.Prefab(Mover(Go("Hills"), 1, 40)), Engine.Prefab(Mover(Go("Clouds"), 2, 20)) };
		// One copy of each layer: the hills at x 5 and the clouds at x 10 (5 + 5 * i).
		background.backgrounds = background.backgroundPrefabs.Select((b, i) => Spawn(b, 5 + 5 * i, 0).transform).ToArray();

		GameObject boss = Go("Skeleton Boss", x: 6, y: -2);
		// While disabled, the boss's Move gets neither Start nor Update from the engine.
		boss.AddComponent<Move>().enabled = false;
		boss.AddComponent<Animator>();
		GameObject head = Box(Go("HEAD", "Enemy", boss, 6, 1), 1, 1, true);
		EnemyHealth headHealth = head.AddComponent<EnemyHealth>();
		headHealth.heart = heart;
		headHealth.health = 30;
		SkeletonAI skeleton = boss.AddComponent<SkeletonAI>();
		skeleton.spriteThing = Go("Eye", parent: boss, x: 6, y: 1);
		skeleton.eyePos = skeleton.spriteThing.transform;
		// World x 14.45, which is 8.45 to the right of the eye.
		GameObject laser = Box(Go("Laser", parent: skeleton.spriteThing, x: 6 + 8.45f, y: 1), 0.05f, 0.05f, true);
		laser.AddComponent<Laser>();
		laser.AddComponent<SpriteRenderer>();
		skeleton.laser = laser.transform;
		skeleton.bs = Go("BulletSpawn", parent: skeleton.spriteThing, x: 7, y: 1).transform;
		GameObject bone = Box(Go("Bone", "Bullet"), 0.3f, 0.3f, true);
		bone.AddComponent<BulletMovement>();
		skeleton.bullet = Engine.Prefab(bone);
		skeleton.pentagram = Engine.Prefab(Go("Pentagram"));
		skeleton.aimSprite = new Sprite { name = "Aim" };
		skeleton.shootSprite = new Sprite { name = "Shoot" };
		Spine spine = boss.AddComponent<Spine>();
		spine.parentObj = boss.transform;
		spine.controlObject = head.transform;
		spine.bottomObject = Go("Bottom", parent: boss, x: 6, y: -3).transform;
		// Four links, each with a SpriteRenderer, all at the world origin since Go is given no
		// position.
		spine.spineLinks = Enumerable.Range(0, 4).Select(i => Go("Link", parent: boss)).Select(l => l.AddComponent<SpriteRenderer>().transform).ToArray();
		// A fifth Link carries Test, set as link 4 of 5 between the same head and bottom.
		Test test = Go("Link", parent: boss).AddComponent<Test>();
		test.controlObject = head.transform;
		test.bottomObject = spine.bottomObject;
		test.links = 5;
		test.linkNumber = 4;
	}
}
