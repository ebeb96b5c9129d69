/*
 * Unit-level checks that call game classes directly rather than through menu commands: the
 * settings file parser, saved progress and tickets, scoring and popups, win and loss conditions,
 * round controllers, the state machine, path following, store unlocking and the phrase tables.
 * Tests that need a scene either call Engine.Reset, build one with Scene, or load one through
 * Session, and then move time forward with Frames or Until in Step-second frames. Tests that
 * change a global, such as Engine.ResourcesPath, the screen resolution, the purchase answer or
 * Console.Out, set it back in a finally block, so later tests see the default again.
 */
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using Xunit;

/// <summary>The rules the jobs rest on, through the game's own classes: settings, progress, tickets, scores,
/// win and loss conditions, round timing, the state machine, paths, the store and the phrase tables.</summary>
public class RuleTests
{
	/// <summary>
	/// Every frame these helpers run advances the engine by 0.1 s, so timings are checked to within
	/// a frame.
	/// </summary>
	const float Step = 0.1f;

	[Fact]
	public void SettingsAreGroupedByWorldAndSortedByNumber()
	{
		// Settings are read from a temporary ResourcesPath holding Settings/settings.txt; the real
		// path is restored in finally.
		string resources = Engine.ResourcesPath;
		string dir = Directory.CreateTempSubdirectory("ruletests").FullName;
		Directory.CreateDirectory(Path.Combine(dir, "Settings"));
		try
		{
			Engine.ResourcesPath = dir;
			// Records are mixed on purpose: worlds out of order, Cave 10 before Cave 9, parks
			// between levels, and an END line ahead of Industry.
			Settings(Level("Cave", 10, 0, 1, 2), Park(4), Level("Forest", 2, 0, 1, 2, 5, 6), Level("Cave", 9, 1, 0, 3), Park(1),
				"END", Level("Industry", 1, 0, 0, 1));
			Dictionary<string, List<LevelSetting>> worlds;
			List<FunParkLevelSetting> parks;
			LevelFileParser.GetFileSettings(out worlds, out parks);

			Assert.Equal(new[] { "Cave", "Forest" }, new SortedSet<string>(worlds.Keys));	// nothing after a line that is not START_LEVEL
			Assert.Equal(new[] { 9, 10 }, worlds["Cave"].ConvertAll(l => l.numericId));	// by number: 9 before 10
			LevelSetting forest = worlds["Forest"][0];
			Assert.Equal(new[] { 0, 1, 2 }, new[] { forest.NumKings, forest.NumPrinces, forest.NumNormal });
			Assert.Equal(new[] { 5, 6 }, forest.tickets);
			Assert.Equal(new[] { 4, 1 }, parks.ConvertAll(p => p.numericId));	// parks in file order, "Funpark" in any case

			// The prince count is "x", which is not a number, so parsing fails with
			// FormatException rather than skipping the record.
			Settings(Level("Forest", 1, 0, 0, 2), "START_LEVEL\nNormal\nForest\n2\n0\nx\n2\n0");
			Assert.Throws<System.FormatException>(() => LevelFileParser.GetFileSettings(out worlds, out parks));
		}
		finally
		{
			Engine.ResourcesPath = resources;
			Directory.Delete(dir, true);
		}
	}

	static string Level(string world, int id, int kings, int princes, int normal, params int[] tickets)
	{
		// One value a line, then the ticket count and the tickets: Level("Forest", 2, 0, 1, 2, 5,
		// 6) gives START_LEVEL, Normal, Forest, 2, 0, 1, 2, 2, 5, 6.
		return string.Join("\n", "START_LEVEL", "Normal", world, id, kings, princes, normal, tickets.Length) +
			(tickets.Length > 0 ? "\n" + string.Join("\n", tickets) : "");
	}

	static string Park(int id)
	{
		// Even ids are spelled Funpark and odd ids FunPark, so both spellings go through the
		// parser.
		return "START_LEVEL\n" + (id % 2 == 0 ? "Funpark" : "FunPark") + "\n" + id;
	}

	static void Settings(params string[] records)
	{
		// Overwrites the file each time and ends it with a newline after the last record.
		File.WriteAllText(Path.Combine(Engine.ResourcesPath, "Settings", "settings.txt"), string.Join("\n", records) + "\n");
	}

	[Fact]
	public void ProgressKeepsTheBestResultAndUnlocksWhatComesNext()
	{
		// Starting from a reset engine, only Forest and Forest_1 begin unlocked.
		Engine.Reset();
		GameSave save = GameSave.Instance;
		WorldVO forest = save.GetWorld("Forest"), cave = save.GetWorld("Cave"), industry = save.GetWorld("Industry");
		Assert.True(forest.IsUnlocked && forest.Levels[0].IsUnlocked);
		Assert.False(forest.Levels[1].IsUnlocked || cave.IsUnlocked || cave.Levels[0].IsUnlocked);

		save.SetCurrentLevel("Forest_4");	// one prince, three normal monsters
		LevelVO level = save.SelectedLevel;
		// Two partial runs, the first killing the prince and the second killing the three normal
		// monsters, together cover every enemy.
		save.SaveLevel(Result(9000, 0, 1, 0));
		save.SaveLevel(Result(4000, 0, 0, 3));
		Assert.False(level.haveMedal);	// every enemy killed, but not in one run
		// One run kills all four enemies, which earns the medal; the weaker run after it lowers
		// neither the score nor the kills.
		save.SaveLevel(Result(30000, 0, 1, 3));
		save.SaveLevel(Result(1000, 0, 0, 1));
		Assert.Equal(30000, level.Score);
		Assert.Equal(4, level.NumberOfEnemiesCompleted);
		Assert.True(level.haveMedal);
		Assert.Equal(30000, forest.Score);
		Assert.Equal(1, forest.Medals);

		TicketVO.UpdateScore(2, 700, 3, 1);
		TicketVO.UpdateScore(7, 5000, 3, 1);	// no fun park has id 7
		save.UpdateItems();
		// 30000 from Forest_4 + 700 from ticket 2 = 30700; the 5000 for id 7 does not count.
		Assert.Equal(30700, save.TotalScore);

		// What a won level unlocks (WinState): the next level, or after a world's last level the next world and its first level.
		Assert.Same(forest.Levels[4], forest.GetNextLevel(level));
		// Levels is zero-based, so Levels[4], the level after Forest_4 at Levels[3], is Forest_5;
		// the read-back later expects it unlocked.
		forest.GetNextLevel(level).Unlock();
		LevelVO last = forest.GetLevel("Forest_12");
		Assert.Null(forest.GetNextLevel(last));
		Assert.Same(cave, save.GetNextWorld(forest));
		// The last world has no next world, so GetNextWorld gives the same world back.
		Assert.Same(industry, save.GetNextWorld(industry));
		save.GetNextWorld(forest).Unlock();
		cave.GetLevel(1).Unlock();
		save.SetCurrentLevel("Forest_12");
		// From a world's last level, LoadNextLevel moves to the next world and clears the selected
		// level.
		save.LoadNextLevel();
		Assert.Same(cave, save.SelectedWorld);
		Assert.Null(save.SelectedLevel);	// so the menu, not a level, is loaded next

		// Destroying the save object makes GameSave.Instance build a new one, which must read
		// everything back from PlayerPrefs.
		Object.DestroyImmediate(save.gameObject);	// read back from PlayerPrefs
		save = GameSave.Instance;
		forest = save.GetWorld("Forest");
		cave = save.GetWorld("Cave");
		Assert.Equal(30000, forest.GetLevel("Forest_4").Score);
		Assert.True(forest.GetLevel("Forest_4").haveMedal);
		Assert.Equal(4, forest.GetLevel("Forest_4").NumberOfEnemiesCompleted);
		Assert.True(forest.GetLevel("Forest_5").IsUnlocked && cave.IsUnlocked && cave.Levels[0].IsUnlocked);
		Assert.False(forest.GetLevel("Forest_6").IsUnlocked || cave.Levels[1].IsUnlocked);
		Assert.Equal(30700, save.TotalScore);
		// A name with no level number part is refused with a UnityException.
		Assert.Throws<UnityException>(() => save.SetCurrentLevel("Forest"));
	}

	static LevelState Result(int score, int kings, int princes, int normal)
	{
		// Builds a finished-level state with a score and a kill count per monster type, which
		// SaveLevel compares with the stored best.
		LevelState state = new LevelState { Score = score };
		state.NumMonstersKilled[MonsterType.King] = kings;
		state.NumMonstersKilled[MonsterType.Prince] = princes;
		state.NumMonstersKilled[MonsterType.Normal] = normal;
		return state;
	}

	[Fact]
	public void TicketsUnlockAndKeepTheirBestScores()
	{
		Engine.Reset();
		Assert.False(TicketVO.IsTicketUnlocked(3));
		TicketVO.UnlockTicket(3);
		Assert.True(TicketVO.IsTicketUnlocked(3));
		TicketVO.LockTicket(3);
		Assert.False(TicketVO.IsTicketUnlocked(3));
		// A negative id is never unlocked, even after UnlockTicket.
		TicketVO.UnlockTicket(-1);
		Assert.False(TicketVO.IsTicketUnlocked(-1));

		// Score, pickups and special pickups each keep their own maximum: max(5000, 2000, 3000),
		// max(4, 6, 5) and max(1, 2, 0).
		TicketVO.UpdateScore(3, 5000, 4, 1);
		TicketVO.UpdateScore(3, 2000, 6, 2);
		TicketVO.UpdateScore(3, 3000, 5, 0);	// each value keeps its own best
		Assert.Equal(new[] { 5000, 6, 2 }, new[] { TicketVO.Score(3), TicketVO.NumPickedUp(3), TicketVO.NumSpecialPickedUp(3) });

		TicketVO.UpdateScore(1, 100, 1, 0);
		TicketVO.UpdateScore(6, 10, 1, 0);
		TicketVO.UpdateScore(7, 1000, 1, 0);
		// 5000 + 100 + 10 = 5110; id 7's 1000 is left out.
		Assert.Equal(5110, TicketVO.ScoreTotal());	// ids 1 to 6 only
	}

	[Fact]
	public void ScoresGrowWithTheChainAndPopupsWithThePoints()
	{
		Session.Run("load Forest_1", "wait 0.1");
		Screen.SetResolution(480, 320, true);	// the size is set at once, without a tween
		try
		{
			ScoreManager scores = ScoreManager.Instance;
			// A hit at z 5 makes a popup at z -8; chain 1 doubles 250, so the score becomes 500
			// and the popup reads "2x250".
			scores.AddScore(new Vector3(1, 0, 5), ScoreManager.PointType.AttachmentHit, 1);
			Assert.Equal(500, scores.Score);
			Popup(1, "2x250", Color.white, 0.7f);

			// PebbleLeft with chain 0 adds 5000 (5500 in all), shown in yellow.
			scores.AddScore(new Vector3(2, 0, 0), ScoreManager.PointType.PebbleLeft, 0, 0.7f);
			Assert.Equal(5500, scores.Score);
			Popup(2, "5,000", Color.yellow, 0.8f);

			// A prince with chain 7 adds 4 × 10000 = 40000, giving 45500.
			scores.AddScore(new Vector3(3, 0, 0), ScoreManager.GetPointByMonsterType(MonsterType.Prince), 7, 1f, 2f);
			Assert.Equal(45500, scores.Score);	// chains past the table count 4x
			Popup(3, "4x10,000", Color.green, 2f);

			// The medal adds 20000 and makes no popup that the test looks for.
			scores.AddScore(ScoreManager.PointType.MedalOfHonor);
			Assert.Equal(65500, scores.Score);
			Assert.Equal(ScoreManager.PointType.NormalMonsterDie, ScoreManager.GetPointByMonsterType(MonsterType.Normal));
			Assert.Equal(ScoreManager.PointType.PebbleLeft, ScoreManager.GetPointByMonsterType(MonsterType.Pebble));

			// 0.6 s after it appeared, the PebbleLeft popup is still at full size; by 0.8 s it has
			// shrunk to zero.
			Session.More("wait 0.6");
			Popup(2, "5,000", Color.yellow, 0.8f);
			Session.More("wait 0.2");
			Assert.Equal(Vector3.zero, PopupAt(2).transform.localScale);	// shown 1 s × 0.7
			Popup(3, "4x10,000", Color.green, 2f);

			// After each reset the next popup reuses the first pooled object, so the popup at x 6
			// is that object once more and must show at once.
			scores.ResetScore();	// the pool starts again from the first popup
			scores.AddScore(new Vector3(5, 0, 0), ScoreManager.PointType.PrinceMonsterDie, 0);
			Session.More("wait 1");
			scores.ResetScore();
			scores.AddScore(new Vector3(6, 0, 0), ScoreManager.GetPointByMonsterType(MonsterType.Normal), 0);
			Session.More("wait 0.7");
			Popup(6, "5,000", Color.yellow, 0.8f);	// the popup's earlier delay (1.5 s) no longer hides it
		}
		finally
		{
			Screen.SetResolution(960, 640, true);
		}
	}

	static ScorePopup PopupAt(float x)
	{
		// Finds a popup by world position, using the -8 z that every popup gets; gives null if
		// none is there.
		foreach (ScorePopup p in Object.FindObjectsOfType(typeof(ScorePopup)))
			if (p.transform.position == new Vector3(x, 0, -8))
				return p;
		return null;
	}

	static void Popup(float x, string text, Color color, float size)
	{
		// Checks the text, the colour and a uniform scale of size on each axis.
		SpriteText label = PopupAt(x).GetComponent<SpriteText>();
		Assert.Equal(text, label.Text);
		Assert.Equal(color, label.Color);
		Assert.Equal(Vector3.one * size, PopupAt(x).transform.localScale);
	}

	[Fact]
	public void LevelsAreWonAndLostByTheirConditions()
	{
		// Industry_1 uses KillAllPrinces, which is met only once both the prince and the king are
		// dead.
		Session.Run("load Industry_1", "wait 0.1");	// one king, one prince, normal monsters
		Level level = Object.FindObjectOfType(typeof(Level)) as Level;
		MonsterHandler handler = level.GetComponent<MonsterHandler>();
		Assert.IsType<KillAllPrinces>(level.winCondition);
		Assert.False(level.winCondition.CheckWin());
		Kill(handler, MonsterType.Prince);
		Assert.False(level.winCondition.CheckWin());
		Kill(handler, MonsterType.King);
		Assert.True(level.winCondition.CheckWin());	// normal monsters left don't count

		List<Pebble> pebbles = level.pebbles;
		// Ten units in front of the camera puts every pebble on screen.
		foreach (Pebble p in pebbles)
			p.transform.position = Camera.main.transform.position + Vector3.forward * 10;
		Assert.False(level.winCondition.CheckLoss());
		foreach (Pebble p in pebbles.GetRange(1, pebbles.Count - 1))
			p.IsAlive = false;
		Assert.False(level.winCondition.CheckLoss());	// one alive while more than one is on screen
		foreach (Pebble p in pebbles.GetRange(1, pebbles.Count - 1))
			p.transform.position = Vector3.one * 10000;
		Assert.True(level.winCondition.CheckLoss());	// one alive, only itself on screen
		pebbles[0].IsAlive = false;
		pebbles[1].IsAttacking = true;
		Assert.False(level.winCondition.CheckLoss());	// an attacking pebble can still win

		Session.Run("load funpark_1", "wait 0.1");
		level = Object.FindObjectOfType(typeof(Level)) as Level;
		FlowerManager flowers = level.GetComponent<FlowerManager>();
		Assert.IsType<PickAllFlowers>(level.winCondition);
		Assert.False(level.winCondition.CheckWin());	// flowers left, and pebbles to play
		Assert.False(level.winCondition.CheckLoss());
		// Unparenting a pebble counts as launching it; with every pebble launched and flowers
		// left, the level is lost.
		foreach (Pebble p in level.pebbles)
			p.transform.parent = null;	// launched
		Assert.False(level.winCondition.CheckWin());
		Assert.True(level.winCondition.CheckLoss());
		int picked = 0, all = 0;
		// Counts both events so the test can show that the last flower raises only
		// onAllFlowersPicked: numFlowers - 1 single picks and one all-picked.
		flowers.onFlowerPicked += () => picked++;
		flowers.onAllFlowersPicked += () => all++;
		foreach (FlowerPickup flower in Object.FindObjectsOfType(typeof(FlowerPickup)))
			flowers.OnFlowerPickedUp(flower);
		Assert.Equal(flowers.numFlowers - 1, picked);
		Assert.Equal(1, all);
		Assert.True(level.winCondition.CheckWin());

		// With no condition, a level is never won and never lost.
		NoWinCondition none = new NoWinCondition();
		Assert.False(none.CheckWin() || none.CheckLoss());
	}

	static void Kill(MonsterHandler handler, MonsterType type)
	{
		// Marks every monster of the type as killed by setting the flag directly, without playing
		// a kill.
		foreach (Monster m in handler.monsters)
			if (m.type == type)
				m.isKilled = true;
	}

	[Fact]
	public void NormalRoundEndsTimeLimitAfterItsLastEvent()
	{
		// A minimal scene: a camera, a kinematic pebble with no projectiles, and an inactive
		// monster to raise onKilled.
		Pebble pebble = null;
		Monster monster = null;
		Scene(() =>
		{
			Build.Camera("Camera", 0, 0, -10, 10);
			GameObject go = Build.Obj("Pebble");
			Build.Add<MeshRenderer>(go);
			Build.Add<SphereCollider>(go);
			Build.Add<Rigidbody>(go).isKinematic = true;
			Build.Sprite(go);
			Build.Add<Attacker>(go).numProjectiles = 0;
			Build.Add<PebbleCompleteState>(go);
			pebble = Build.Add<Pebble>(go);
			monster = Build.Add<Monster>(Build.Obj("Monster", active: false));
		});
		int rounds = 0;
		VoidDelegate hit = null;
		// hit is passed by ref and called later, so the test relies on the constructor to assign
		// it; the callback counts the ends of rounds.
		NormalPlayRoundController round = new NormalPlayRoundController(done => rounds++, ref hit, new List<Pebble> { pebble }, new[] { monster });
		Frames(10, round.Update);
		Assert.Equal(0, rounds);	// nothing happened yet

		// A kill followed by 4 quiet seconds ends nothing, and the hit after them starts the 5 s
		// countdown again.
		monster.onKilled(monster);
		Frames(4, round.Update);
		hit();
		Assert.InRange(Until(round, () => rounds == 1), 4.9f, 5.2f);	// a hit restarts the countdown

		// A pebble rolling at 20 units/s on screen keeps the round going for 10 s.
		pebble.rigidbody.velocity = new Vector3(20, 0, 0);
		pebble.rollingState.onStart(pebble);
		Frames(10, round.Update);
		Assert.Equal(1, rounds);	// rolling fast on screen
		pebble.completeState.onRemove(pebble);
		Assert.InRange(Until(round, () => rounds == 2), 4.9f, 5.2f);	// out of play

		// Each later end is set off by one change: leaving the screen, then stopping.
		pebble.rollingState.onStart(pebble);
		pebble.transform.position = Vector3.right * 100;
		Assert.InRange(Until(round, () => rounds == 3), 4.9f, 5.2f);	// off screen
		pebble.transform.position = Vector3.zero;
		pebble.rigidbody.velocity = Vector3.zero;
		Assert.InRange(Until(round, () => rounds == 4), 4.9f, 5.2f);	// slowed down
	}

	/// <summary>Seconds of frames until done (at most 30).</summary>
	static float Until(IRoundController round, System.Func<bool> done)
	{
		// Frames until the condition holds, giving up after 30 s; the result is a multiple of
		// Step, which is why the asserts allow 4.9 to 5.2.
		float time = 0;
		while (!done() && time < 30)
		{
			Engine.Frame(Step);
			round.Update();
			time += Step;
		}
		return time;
	}

	/// <summary>Builds a scene as a scene file would (Awake after the build) and loads it.</summary>
	static void Scene(System.Action build)
	{
		// After the load, one frame runs so that the built objects get their start-up calls before
		// the test uses them.
		Engine.Reset();
		Engine.RegisterScene("Rules", build);
		Application.LoadLevel("Rules");
		Engine.Frame(Step);
	}

	/// <summary>Frames of Step seconds; each runs after every frame.</summary>
	static void Frames(float seconds, System.Action each = null)
	{
		// Rounds the count so that 4.9 s gives 49 frames; truncating 4.9 / 0.1 could give 48.
		for (int i = 0; i < (int)System.Math.Round(seconds / Step); i++)
		{
			Engine.Frame(Step);
			if (each != null)
				each();
		}
	}

	[Fact]
	public void FunParkRoundEndsOnTimeoutFlowersOrLeavingTheScreen()
	{
		// Launched at 6.5 s: flower at 6 s plus the 8 s timeout plus 2 s for the pebble on screen
		// gives a hand-back near 16 s, between the checks at 15.5 s and 16.5 s.
		GameComponent game = LaunchInFunPark();
		CameraMover mover = Camera.main.GetComponent<CameraMover>();
		Session.More("wait 6", "enter Flower 1 Pebble 1", "wait 9.5");
		Assert.False(mover.enabled);	// the flower restarted the 8 s timeout
		Session.More("wait 1");
		Assert.True(mover.enabled);	// and the pebble on screen got 2 s more: the round hands the camera back
		Assert.IsType<Play>(game.stateMachine.GetCurrentState());	// flowers and pebbles are left

		// All flowers are picked one second after the launch; the win comes between 3.5 s and 4.5
		// s after that.
		game = LaunchInFunPark();
		Session.More("wait 1");
		foreach (FlowerPickup flower in Object.FindObjectsOfType(typeof(FlowerPickup)))
			Session.More("enter " + flower.name + " Pebble 1");
		Session.More("wait 2.5");
		Assert.IsType<Play>(game.stateMachine.GetCurrentState());
		Session.More("wait 1");
		Assert.IsType<WinFlowerPark>(game.stateMachine.GetCurrentState());	// 1 s to the timeout, then 2 s

		// The pebble leaves the screen 1 s in; the camera returns between 0.8 s and 1.3 s later.
		LaunchInFunPark();
		mover = Camera.main.GetComponent<CameraMover>();
		Session.More("wait 1");
		Program.Find("Pebble 1").transform.position = Vector3.one * 10000;
		Session.More("wait 0.8");
		Assert.False(mover.enabled);
		Session.More("wait 0.5");
		Assert.True(mover.enabled);	// about a second after leaving the screen
	}

	/// <summary>A fresh fun park past its panorama, its front pebble launched and then held still where it is.</summary>
	static GameComponent LaunchInFunPark()
	{
		// 6.5 s gets past the opening panorama into Play; the held pebble makes the timings depend
		// only on the round rules.
		Session.Run("load funpark_1", "wait 6.5");
		GameComponent game = Object.FindObjectOfType(typeof(GameComponent)) as GameComponent;
		Assert.IsType<Play>(game.stateMachine.GetCurrentState());
		Pebble pebble = Program.Find("Pebble 1").GetComponent<Pebble>();
		pebble.waitToAttack.OnButtonPressed();
		pebble.rigidbody.isKinematic = true;
		return game;
	}

	[Fact]
	public void StateMachineSetsPushesAndSwitchesFromInsideAState()
	{
		// Every state callback is logged, so the test can check which calls happen and in what
		// order.
		List<string> log = new List<string>();
		StateMachine machine = new StateMachine();
		Recorder a = new Recorder("a", log), b = new Recorder("b", log), c = new Recorder("c", log);
		// Setting the current state again does nothing: only one Enter is logged.
		machine.SetState(a);
		machine.SetState(a);
		Assert.Equal(new[] { "a.Enter" }, log);

		log.Clear();
		// Push suspends a and enters b; Update and FixedUpdate then go only to b, the top state.
		machine.PushState(b);
		machine.Update();
		machine.FixedUpdate();
		Assert.Equal(new[] { "a.Suspend", "b.Enter", "b.Update", "b.FixedUpdate" }, log);

		log.Clear();
		machine.SetState(c);	// a, under b, is dropped without a call
		Assert.Equal(new[] { "b.Exit", "c.Enter" }, log);

		log.Clear();
		// A switch made inside c's update exits c and enters a at once; the next Update already
		// goes to a.
		c.onUpdate = () => machine.SetState(a);
		machine.Update();
		machine.Update();
		Assert.Equal(new[] { "c.Update", "c.Exit", "a.Enter", "a.Update" }, log);
		Assert.Same(a, machine.GetCurrentState());
	}

	/// <summary>
	/// A state that logs each callback under its name; onUpdate lets a test act from inside
	/// OnUpdate.
	/// </summary>
	class Recorder : IState
	{
		readonly string name;
		readonly List<string> log;
		public System.Action onUpdate;

		public Recorder(string name, List<string> log)
		{
			this.name = name;
			this.log = log;
		}

		public void OnEnter() { log.Add(name + ".Enter"); }
		public void OnResume() { log.Add(name + ".Resume"); }
		public void OnUpdate() { log.Add(name + ".Update"); if (onUpdate != null) onUpdate(); }
		public void OnFixedUpdate() { log.Add(name + ".FixedUpdate"); }
		public void OnSuspend() { log.Add(name + ".Suspend"); }
		public void OnExit() { log.Add(name + ".Exit"); }
	}

	[Fact]
	public void PathsAreFollowedBackAndForthOrRoundTheLoop()
	{
		// Two segments of 10: time 0.25 is 5 units along, (5,0), and 0.75 is 15 along, (10,5).
		SimplePath path = new SimplePath(new[] { new Vector3(0, 0, 0), new Vector3(10, 0, 0), new Vector3(10, 10, 0) });
		Near(new Vector3(5, 0, 0), path.GetPointAtTime(0.25f));
		Near(new Vector3(10, 5, 0), path.GetPointAtTime(0.75f));
		// The normals are the direction turned a quarter left: +x gives (0,1), +y gives (-1,0).
		Near(new Vector3(0, 1, 0), path.GetNormalAtTime(0.25f));
		Near(new Vector3(-1, 0, 0), path.GetNormalAtTime(0.75f));
		Near(new Vector3(10, 6, 0), path.NearestPosition(new Vector3(13, 6, 0)));

		Engine.Reset();
		Transform pingPong = new GameObject("PingPong").transform, circle = new GameObject("Circle").transform;
		// Both followers use the same path and speed: by the asserts, ping-pong takes 2 s of
		// frames per pass, and circle closes the loop from (10,10) back to (0,0).
		PathFollower back = new PathFollower(pingPong, path, 0f, 2f), round = new PathFollower(circle, path, 0f, 2f);
		back.StartMove(PathFollower.MoveType.PingPong);
		round.StartMove(PathFollower.MoveType.Circle);
		System.Action follow = () => { back.Move(pingPong); round.Move(circle); };
		Frames(1f, follow);	// half a lap at speed 2
		Near(new Vector3(10, 0, 0), pingPong.position);
		Near(new Vector3(10, 5, 0), circle.position);
		Frames(0.5f, follow);
		Near(new Vector3(4.6875f, 4.6875f, 0), circle.position);	// the loop closes back to the first point
		Frames(0.5f, follow);
		Near(new Vector3(10, 10, 0), pingPong.position);
		Near(Vector3.zero, circle.position);
		Frames(1f, follow);
		Near(new Vector3(10, 0, 0), pingPong.position);	// on the way back
		Near(new Vector3(10, 5, 0), circle.position);	// round again

		// Move with no transform advances one physics step each call; 24 steps plus the one that
		// is checked make 25.
		PathFollower walk = new PathFollower(null, path, 0f, 2f);
		for (int i = 0; i < 24; i++)
			walk.Move();
		Near(new Vector3(10, 10, 0), walk.Move());	// 25 physics steps × 0.02 × speed 2: the end
	}

	static void Near(Vector3 expected, Vector3 actual)
	{
		// Accepts a distance under 0.05; the failure message shows only x and y.
		Assert.True(Vector3.Distance(expected, actual) < 0.05f, "expected " + expected.x + "," + expected.y + ", got " + actual.x + "," + actual.y);
	}

	[Fact]
	public void StoreUnlocksWhatWasBoughtAndEndsAnUnpaidPurchase()
	{
		// With UNLOCKED_LEVELS saved, StoreUnlock unlocks every level and saves each one, without
		// opening the billing progress.
		Engine.Reset();
		PlayerPrefs.SetInt("UNLOCKED_LEVELS", 1);
		string output = Capture(() => GameBuyAPI.Instance.StoreUnlock(false, false));
		Assert.Contains("Alert: " + Localization.GetLocalizedPhrase("STORE_SUCCESS_LEVELS_TITLE"), output);
		Assert.DoesNotContain("Progress dialog:", output);	// bought before: no store asked
		Assert.True(GameSave.Instance.GetWorld("Industry").GetLevel("Industry_12").IsUnlocked);
		Assert.Equal(1, PlayerPrefs.GetInt("lvl_Industry_12_isUnlocked"));
		Assert.True(GameBuyAPI.Instance.isStoreUnlockLevelsBought);
		Assert.False(GameBuyAPI.Instance.isStoreProgressActivated);

		// With a saved UNLOCKED_FREEMIUM and true as the second argument, the app type is stored
		// as GAME.
		Engine.Reset();
		PlayerPrefs.SetInt("UNLOCKED_FREEMIUM", 1);
		Capture(() => GameBuyAPI.Instance.StoreUnlock(false, true));
		Assert.Equal("GAME", PlayerPrefs.GetString("APP_TYPE"));

		// With nothing saved, the progress dialog appears; 5 s after the restore attempt the
		// failing purchase ends it with an alert and unlocks nothing.
		Engine.Reset();
		output = Capture(() => GameBuyAPI.Instance.StoreUnlock(false, false));
		output += Capture(() => Frames(4.9f));
		Assert.Contains("Progress dialog:", output);
		Assert.True(GameBuyAPI.Instance.isStoreProgressActivated);	// the restore found nothing: it waits 5 s, then buys
		output = Capture(() => Frames(0.2f));
		Assert.Contains("Alert: " + Localization.GetLocalizedPhrase("STORE_FAILED_TITLE"), output);
		Assert.False(GameBuyAPI.Instance.isStoreProgressActivated);
		Assert.False(GameSave.Instance.GetWorld("Forest").GetLevel("Forest_2").IsUnlocked);
		Assert.Equal(0, PlayerPrefs.GetInt("UNLOCKED_LEVELS"));

		Engine.Reset();
		bool splash = false;
		Engine.RegisterScene("Splash", () => splash = true);
		GoogleIAB.TestSetPurchaseAnswer(true);
		try
		{
			Capture(() => { GameBuyAPI.Instance.StoreUnlock(true, false); Frames(5.1f); });
		}
		finally
		{
			GoogleIAB.TestSetPurchaseAnswer(false);
		}
		Assert.Equal(1, PlayerPrefs.GetInt("UNLOCKED_LEVELS"));
		Assert.True(GameSave.Instance.GetWorld("Cave").GetLevel("Cave_7").IsUnlocked);
		Assert.True(splash);	// paid: the game restarts from the splash
	}

	static string Capture(System.Action run)
	{
		// Redirects Console.Out for the run and restores it in finally, so a failing run still
		// gives the console back.
		TextWriter console = System.Console.Out;
		StringWriter output = new StringWriter();
		System.Console.SetOut(output);
		try
		{
			run();
		}
		finally
		{
			System.Console.SetOut(console);
		}
		return output.ToString();
	}

	[Fact]
	public void PhrasesFallBackToTheirKey()
	{
		// After a reset with no remembered language, English is the current language.
		Engine.Reset();
		Session.ForgetLanguage();
		Assert.Equal("en", Localization.CurrentLanguage);
		Localization.CurrentLanguage = "de";
		Localization.LoadLanguage(Localization.CurrentLanguage);
		Assert.True(Localization.isReady);
		Assert.NotEqual("STORE_WORKING", Localization.GetLocalizedPhrase("STORE_WORKING"));
		Assert.Equal("NO_SUCH_KEY", Localization.GetLocalizedPhrase("NO_SUCH_KEY"));
		Assert.Contains("\n", Localization.GetLocalizedPhrase("PAUSE_TUTORIAL_0"));	// "\n" in a table is a line break
		Assert.Equal("de", PlayerPrefs.GetString("DEFAULT_LANGUAGE"));
		Assert.ThrowsAny<System.NullReferenceException>(() => Localization.LoadLanguage("xx"));	// no table: no fallback
		// Loads English again so that a later test does not start with the German table.
		Localization.LoadLanguage("en");
	}
}
