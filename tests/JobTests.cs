// One test a job, played on the example's objects through the stand-in engine's frames and input.
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class JobTests
{
	GameController gc;
	GameObject player;

	/// <summary>
	/// xUnit makes a new instance for each test while the engine and Input are static, so this
	/// resets time scale, axes, mouse and quit flag and rebuilds the scene before each one.
	/// </summary>
	public JobTests()
	{
		Time.timeScale = 1;
		Input.axes.Clear();
		Input.mouseHeld = false;
		Application.quitRequested = false;
		Engine.builder = Program.Build;
		Engine.Load();
		gc = Find("GameController").GetComponent<GameController>();
		player = Find("Player");
	}

	/// <summary>
	/// Sees only live, active objects: a prefab, a hidden panel or a destroyed object gives null.
	/// </summary>
	static GameObject Find(string name) => GameObject.Find(name);
	static GameObject[] Tagged(string tag, string name = null) => GameObject.FindGameObjectsWithTag(tag).Where(g => name == null || g.name == name).ToArray();
	/// <summary>
	/// The spawner's prefab at index i, not a live object; Place copies it into the scene.
	/// </summary>
	static GameObject Spawned(string spawner, int i) => Find(spawner).GetComponent<Spawner>().objectsToSpawn[i];
	static GameObject Arrow => Spawned("EnemySpawner", 0).GetComponent<EnemyAI>().arrow;
	/// <summary>
	/// Euler(turnX, turnY, 0) sets the facing: turnX -90 turns forward (0, 0, 1) to (0, 1, 0), and
	/// turnY 90 turns it to (1, 0, 0).
	/// </summary>
	static GameObject Place(GameObject prefab, Vector3 at, float turnX = 0, float turnY = 0) => (GameObject)Object.Instantiate(prefab, at, Quaternion.Euler(turnX, turnY, 0));

	static void Run(int frames)
	{
		for (int i = 0; i < frames; i++)
		{
			Engine.Step();
		}
	}

	[Fact]
	public void FlyMovesWithTheAxesAndDriftsDown()
	{
		Input.axes["Horizontal"] = 1;
		Input.axes["Vertical"] = 0.5f;
		// Expected: 4 units right of x -6, and y 2 up less a drift of 0.02 per frame over 51
		// frames, which is 0.98.
		Run(51);
		Assert.Equal(new Vector2(-6 + 4, -51 * 0.02f + 2), (Vector2)player.transform.position);
	}

	[Fact]
	public void PickUpsFeedAndBulletsAndTheHeadHurt()
	{
		// Both meters drop to 50 first, so what follows can raise them without reaching the 100
		// cap.
		gc.AdjustHealth(-50);
		gc.AdjustPuke(-50);
		foreach (GameObject thing in new[] { Spawned("FoodSpawner", 0), Spawned("FoodSpawner", 1), Arrow })
		{
			Place(thing, player.transform.position);
			// Two frames per item, so its contact and the destroy it leads to are done before the
			// next one is placed.
			Run(2);
		}
		// From 50 each, the burger, heart and arrow together end at puke 55 and health 57.
		Assert.Equal((55, 57f), (gc.puke, gc.health));
		Assert.Empty(Tagged("Fast food").Concat(Tagged("Health")).Concat(Tagged("Bullet")));
		// Standing on the head costs 10 more, taking health from 57 to 47.
		player.transform.position = Find("HEAD").transform.position;
		Run(2);
		Assert.Equal(47, gc.health);
		Assert.Equal(4, player.GetComponent<AudioSource>().plays);
	}

	[Fact]
	public void MetersStayWithinBoundsAndFillTheirBars()
	{
		gc.AdjustHealth(20);
		Assert.Equal(100, gc.health);
		gc.AdjustHealth(-55);
		// 45 health fills 0.45 of the bar, compared to 5 decimal places.
		Assert.Equal(0.45f, gc.hpImage.fillAmount, 5);
		gc.AdjustPuke(-150);
		// Puke stops at an empty bar here and at 100 below.
		Assert.Equal(0, gc.pukeImage.fillAmount);
		gc.AdjustPuke(130);
		Assert.Equal(100, gc.puke);
	}

	[Fact]
	public void GameOverClearsTheSceneAndShowsItsMenu()
	{
		// An archer and a burger are made live and started a frame before the fatal damage, so
		// game over has them to clear.
		Place(Spawned("EnemySpawner", 0), new Vector3(3, 3, 0));
		Place(Spawned("FoodSpawner", 0), new Vector3(3, -3, 0));
		Run(1);
		gc.AdjustHealth(-100);
		Run(1);
		Assert.All(new[] { "Meters", "PauseMenu", "EnemySpawner", "AudioLoop", "Player" }, name => Assert.Null(Find(name)));
		Assert.Empty(Tagged("Enemy").Concat(Tagged("Fast food")));
		Assert.NotNull(Find("BloodExplosion"));
		Assert.NotNull(Find("GameOverMenu"));
	}

	[Fact]
	public void VomitDrainsPukeThenHealthAndNeverStartsWhilePaused()
	{
		AudioSource loop = Find("PukeLoop").GetComponent<AudioSource>();
		Input.mousePosition = new Vector3(0, 0, 0);
		Input.mouseHeld = true;
		Run(50);
		Assert.True(player.GetComponent<Animator>().GetBool("Puking"));
		Assert.Equal("PukeLoop", loop.clip.name);
		// 1275 is 1 + 2 + ... + 50, so the expected drain is a one-off 5 plus a cost that grows by
		// 0.02 * 0.02 / 3 with each of the 50 frames held.
		Assert.Equal(100 - 5 - 0.02f * 0.02f / 3 * 1275, gc.puke, 3);
		// One Puke group per frame held.
		Assert.Equal(50, Tagged("Untagged", "Puke").Length);
		// The last shot's facing differs from the mouth's because the spread has grown.
		Assert.NotEqual((Vector2)Find("Mouth").transform.forward, (Vector2)Tagged("Untagged", "Puke").Last().transform.forward);
		Input.mouseHeld = false;
		Run(1);
		Assert.True(loop.mute);
		Assert.Equal(0, Find("Mouth").GetComponent<Puke>().pukeSpread);
		// With puke empty, vomiting switches to the blood loop and costs health instead: 2 over 50
		// frames.
		gc.AdjustPuke(-100);
		Input.mouseHeld = true;
		Run(50);
		Assert.Equal("BloodPukeLoop", loop.clip.name);
		Assert.Equal(98, gc.health, 3);
		Input.mouseHeld = false;
		Run(1);
		// While paused, holding the button for 5 frames neither starts puking nor costs health.
		Program.menu.Pause();
		Input.mouseHeld = true;
		Run(5);
		Assert.False(player.GetComponent<Animator>().GetBool("Puking"));
		Assert.Equal(98, gc.health, 3);
	}

	[Fact]
	public void ProjectilesFlyAlongTheirFacingHitOnceAndExpire()
	{
		GameObject group = Find("Mouth").GetComponent<Puke>().puke;
		// Facing +y from (0, 5), the group reaches (0, 6) in 5 frames, which is 0.2 a frame.
		Transform flying = Place(group, new Vector3(0, 5, 0), -90).transform;
		Run(5);
		Assert.Equal(new Vector2(0, 6), (Vector2)flying.position);
		// Facing +x toward the head at (6, 1): first a normal shot, then a blood shot once puke is
		// drained, taking 1 and then 2 off the head's 30 with one splat each.
		Place(group, new Vector3(4, 1, 0), 0, 90);
		Run(10);
		gc.AdjustPuke(-100);
		Place(group, new Vector3(4, 1, 0), 0, 90);
		Run(10);
		Assert.Equal(30 - 1 - 2, Find("HEAD").GetComponent<EnemyHealth>().health);
		Assert.Equal(2, Find("PukeHit").GetComponent<AudioSource>().plays);
		// One group remains; 240 more frames, 4.8 s, see it expire too.
		Assert.Single(Tagged("Untagged", "Puke"));
		Run(240);
		Assert.Empty(Tagged("Untagged", "Puke"));
	}

	[Fact]
	public void KillsDropAHeartAndCountAndTheHeadWakesTheBoss()
	{
		// An archer copy losing its 10 health and the head losing its 30 both die: each drops a
		// heart, the count reaches 2, a second spawner appears and the boss moves left of x 6.
		Place(Spawned("EnemySpawner", 0), new Vector3(3, 3, 0)).GetComponent<EnemyHealth>().AdjustHealth(-10);
		Find("HEAD").GetComponent<EnemyHealth>().AdjustHealth(-30);
		Run(2);
		Assert.Empty(Tagged("Enemy"));
		Assert.Equal(2, Tagged("Health").Length);
		Assert.Equal("2", Find("KillCount").GetComponent<UnityEngine.UI.Text>().text);
		Assert.Equal(2, Tagged("Spawner").Length);
		Assert.True(Find("Skeleton Boss").transform.position.x < 6);
	}

	[Fact]
	public void ArchersComeWalkShootBumpAndFlyOff()
	{
		// 151 frames is just past 150 frames of 0.02 s, the spawner's 3 s, so exactly one archer
		// is out.
		Run(151);
		GameObject archer = Tagged("Enemy", "Archer").Single();
		Run(1);
		// One frame later it is 5 * 0.02 = 0.1 from its spawn point (10, 0).
		Assert.Equal(5 * 0.02f, Vector2.Distance(archer.transform.position, new Vector2(10, 0)), 4);
		// Waits up to 200 frames for the first arrow, which is expected to fly left at 12 a second
		// after one shot sound.
		for (int i = 0; i < 200 && Tagged("Bullet").Length == 0; i++)
		{
			Run(1);
		}
		Assert.Equal(-12, Tagged("Bullet").Single().GetComponent<Rigidbody2D>().velocity.x, 4);
		Assert.Equal(1, archer.GetComponent<AudioSource>().plays);
		// With the player put on the archer, a speech bubble shows that frame and is gone 13
		// frames later.
		player.transform.position = archer.transform.position;
		Run(1);
		Assert.NotNull(Find("SpeechBubble"));
		Run(13);
		Assert.Null(Find("SpeechBubble"));
		// 700 frames is 14 s, past timeOnScreen of 10: the archer's speed is then 15 and it is no
		// longer a live Enemy.
		Run(700);
		Assert.Equal(15, archer.GetComponent<EnemyAI>().speed);
		Assert.DoesNotContain(archer, Tagged("Enemy"));
	}

	[Fact]
	public void ArrowSoundsOnceWhenThePlayerIsAheadWithinThreeUnits()
	{
		// Arrows 2 right, 4 left and 2 left of the player: only the last one is expected to sound,
		// and just once in 10 frames.
		AudioSource[] arrows = new[] { 2, -4, -2 }.Select(dx => Place(Arrow, player.transform.position + new Vector3(dx, 0, 0)).GetComponent<AudioSource>()).ToArray();
		Run(10);
		Assert.Equal(new[] { 0, 0, 1 }, arrows.Select(a => a.plays));
	}

	[Fact]
	public void SkeletonBossLasersBashesAndShowersBullets()
	{
		SpriteRenderer beam = Find("Laser").GetComponent<SpriteRenderer>();
		Transform eye = Find("Eye").transform;
		Run(100);
		Vector3 to = player.transform.position - eye.position;
		// A target below and to the left gives a negative atan2, so 360 is added to match the
		// 0..360 range that eulerAngles gives.
		Assert.Equal(Mathf.Atan2(to.y, to.x) * Mathf.Rad2Deg + 360, eye.eulerAngles.z, 1);
		Assert.Equal(Color.green, beam.color);
		// 60 frames later the beam is yellow and a pentagram is out; 20 frames after that it is
		// gone, having cost 10 health and one hurt sound.
		Run(60);
		Assert.Equal(Color.yellow, beam.color);
		Assert.NotNull(Find("Pentagram"));
		Run(20);
		Assert.Null(Find("Pentagram"));
		Assert.Equal(90, gc.health);
		Assert.Equal(1, player.GetComponent<AudioSource>().plays);
		// Far below, the player is out of reach from here on: the head bashes and bones fly, but
		// health stays at 90.
		player.transform.position = new Vector3(-6, -50, 0);
		Run(150);
		Assert.True(Find("Skeleton Boss").GetComponent<Animator>().GetBool("Headbash"));
		Run(200);
		Assert.Equal(90, gc.health);
		Assert.InRange(Tagged("Bullet", "Bone").Length, 15, 17);
		Transform bone = Tagged("Bullet", "Bone")[0].transform;
		Vector3 from = bone.position;
		Run(1);
		// Each frame a bone moves 0.1 along BulletSpawn's right.
		Assert.Equal((Vector2)(Find("BulletSpawn").transform.right * 0.1f), (Vector2)(bone.position - from));
		Spine spine = Find("Skeleton Boss").GetComponent<Spine>();
		// With the head moved to (8, 1), the Test link, link 4 of 5, sits 4/5 of the way from the
		// bottom at (6, -3): (7.6, 0.2).
		Find("HEAD").transform.position += Vector3.right * 2;
		Run(1);
		Assert.Equal(new Vector2(2 / 4f * 3 + 6, 4 / 4f * 3 - 2), (Vector2)spine.spineLinks[3].position);
		Assert.Equal(3, spine.spineLinks[3].GetComponent<SpriteRenderer>().sortingOrder);
		Assert.Equal(new Vector2(6 + 2 * 4 / 5f, 4 / 5f * 4 - 3), (Vector2)Tagged("Untagged", "Link").Single(l => l.GetComponent<Test>() != null).transform.position);
	}

	[Fact]
	public void ScrollingMovesLeftExpiresAndNeverRunsOut()
	{
		// The burger, at speed 2, gets 1 s to live: 50 frames take it from 0 to -2, and on the
		// next frame it is gone.
		Move burger = Place(Spawned("FoodSpawner", 0), new Vector3(0, 5, 0)).GetComponent<Move>();
		burger.destroyTime = 1;
		Run(50);
		Assert.Equal(-2, burger.transform.position.x, 4);
		Run(1);
		Assert.Empty(Tagged("Fast food"));
		ParalaxBackground background = Find("Background").GetComponent<ParalaxBackground>();
		Transform first = background.backgrounds[0];
		// 109 more frames make 3.2 s in all.
		Run(109);
		Assert.Same(first, Find("Canvas").GetComponent<TransitionHandler>().curBackgrounds[0]);
		Assert.InRange(background.backgrounds[0].position.x, 21.5f, 22);
	}

	[Fact]
	public void PauseFreezesTimeAndRestartAndQuitWork()
	{
		// P pauses; at timeScale 0, Step adds nothing to the time and skips FixedUpdate and
		// physics, so position and time are unchanged 10 frames later.
		Input.keysDown.Add(KeyCode.P);
		Run(1);
		(Vector3, float) before = (player.transform.position, Time.time);
		Run(10);
		Assert.NotNull(Find("PausePanel"));
		Assert.Equal(before, (player.transform.position, Time.time));
		Input.keysDown.Add(KeyCode.Escape);
		Run(1);
		Assert.Null(Find("PausePanel"));
		// After game over, Restart reloads the scene; gc still points at the removed controller,
		// so the new one is looked up by name.
		gc.AdjustHealth(-150);
		Run(1);
		Program.menu.Restart();
		Assert.Equal(100, Find("GameController").GetComponent<GameController>().health);
		Assert.NotNull(Find("Player"));
		Program.menu.Pause();
		// Restarting from a paused game still leaves time running at scale 1.
		Program.menu.Restart();
		Assert.Equal(1, Time.timeScale);
		Program.menu.Quit();
		Assert.True(Application.quitRequested);
	}

	[Fact]
	public void TheStartPlaysTypedCommands()
	{
		var output = new StringWriter();
		System.Console.SetOut(output);
		// 51 frames at Horizontal 1 put the player at (-2, -1.02), "fly" is reported, and Quit
		// ends the loop before the last run command.
		System.Console.SetIn(new StringReader("axis Horizontal 1\nrun 51\nfly\nclick Quit\nrun 1\n"));
		Program.Main();
		Assert.Contains(" player=(-2.00,-1.02) health=100 ", output.ToString());
		Assert.EndsWith("gameOver=False\ncan't read: fly\n", output.ToString());
	}
}
