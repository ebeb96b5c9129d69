/*
 * Plays the game through the host's scripted session (Session.Run, RunOn and More take commands
 * such as "press", "hit", "enter", "touch", "swipe" and "wait") and then checks scene objects, the
 * GameComponent state machine, PlayerPrefs and the printed output. Run starts a fresh session,
 * RunOn starts one over a given PlayerPrefs file, and More goes on in the current one, so each
 * test runs its steps in order and reads results between them. The static helpers turn object
 * names into positions, bodies, renderer visibility and sprite animation names. Until polls in 0.1
 * s steps. Save files made by SaveFile are listed in files and deleted in Dispose.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

/// <summary>The level jobs of DESIGN.md (10-15, 17, 18, 20, 21, 24), then the rules they rest on, played through the host.</summary>
public class LevelJobTests : IDisposable
{
	/// <summary>
	/// Every path SaveFile returns is added here, so Dispose can delete each file this test made
	/// and no progress carries over into other tests.
	/// </summary>
	readonly List<string> files = new List<string>();

	/// <summary>
	/// xUnit makes a new instance of the class for each test and calls Dispose after it, so only
	/// that test's own save files are deleted.
	/// </summary>
	public void Dispose()
	{
		foreach (string f in files)
			File.Delete(f);
	}

	/// <summary>A new PlayerPrefs file holding the given ints, as an earlier run left it.</summary>
	string SaveFile(params (string key, int value)[] keys)
	{
		// Each key is written as an int with PlayerPrefs.SetInt inside the action given to
		// Session.SaveFile; the files list is passed along with it.
		return Session.SaveFile(files, () =>
		{
			foreach (var k in keys)
				PlayerPrefs.SetInt(k.key, k.value);
		});
	}

	/// <summary>From the start panel through world select and the level grid into Forest level n, then the commands.</summary>
	static string[] ToForest(int n, params string[] commands)
	{
		// Example: ToForest(3, "wait 2.5") is the ToMenu steps, then "press Play", "wait 1",
		// "press Forest", "wait 1", "press Level 3", "wait 2.5"; a 1 s wait separates each press
		// from the next.
		return Session.ToMenu.Concat(new[] { "press Play", "wait 1", "press Forest", "wait 1", "press Level " + n }).Concat(commands).ToArray();
	}

	static IState State()
	{
		// The cast with "as" gives null when no GameComponent is loaded, and the call then throws.
		// Tests check only the type of the state it returns (Play, WinState, CameraPanorama and
		// others).
		return (Object.FindObjectOfType(typeof(GameComponent)) as GameComponent).stateMachine.GetCurrentState();
	}

	static Vector3 At(string name)
	{
		return Program.Find(name).transform.position;
	}

	static Rigidbody Body(string name)
	{
		return Program.Find(name).rigidbody;
	}

	static bool Visible(string name)
	{
		GameObject go = Program.Find(name);
		// A missing object counts as not visible, just like one whose renderer is disabled. This
		// lets the ticket tests treat a hidden ticket and one absent from the level the same way.
		return go != null && go.renderer.enabled;
	}

	/// <summary>The animation the named object's sprite plays now.</summary>
	static string Anim(string name)
	{
		// currentAnim is a private instance field of SpriteBase, so it is read by reflection from
		// the object's PackedSprite component.
		object anim = typeof(SpriteBase).GetField("currentAnim", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(Program.Find(name).GetComponent<PackedSprite>());
		return ((SpriteAnim)anim).name;
	}

	/// <summary>Plays on a tenth of a second at a time until done holds, for at most the given seconds; returns what was printed.</summary>
	static string Until(Func<bool> done, float seconds)
	{
		string output = "";
		// done is checked before each step. Example: with seconds = 2, at most 20 "wait 0.1" steps
		// run, and the loop stops early once done holds.
		for (float t = 0; t < seconds && !done(); t += 0.1f)
			output += Session.More("wait 0.1");
		// If done still fails after the time is up, the test fails here with the time in its
		// message. The printed output is still returned to callers that check lines printed while
		// waiting.
		Assert.True(done(), "not done within " + seconds + " s");
		return output;
	}

	// ---- one test per level job ----

	[Fact]
	public void Play_PanoramaThenTapsLaunchPebblesThatKillAndChainUntilARoundDecides()
	{
		// One prince, three normal monsters, four pebbles; a touch in the starting rest finds no points to tour.
		string output = Session.Run("load Forest_4", "wait 0.5", "touch", "wait 0.5");
		// Even after the touch, the opening panorama keeps running at 1 s, and no control is
		// offered yet.
		Assert.IsType<CameraPanorama>(State());
		Assert.Empty(Session.Controls());
		// Values are rounded to three decimals, so small float drift in the pebble row does not
		// break the exact comparison; all four pebbles share Pebble 1's height.
		Assert.Equal(new[] { 30f, 33f, 35f, 37f }, Enumerable.Range(1, 4).Select(i => (float)Math.Round(At("Pebble " + i).x, 3)));
		Assert.All(Enumerable.Range(1, 4), i => Assert.Equal(At("Pebble 1").y, At("Pebble " + i).y));

		// By 2.5 s in total the panorama is over and Launch can be pressed.
		output += Session.More("wait 1.5", "press Launch", "wait 0.1");
		Assert.IsType<Play>(State());
		Assert.DoesNotContain("Exception", output);
		Assert.True(Body("Pebble 1").velocity.x < -20 && Body("Pebble 1").velocity.y > 0);  // thrown left and up
		// Only the launched pebble moves; the others stay kinematic until their turn.
		Assert.True(Body("Pebble 2").isKinematic);
		string shown = Session.More("hit Pebble 1 Monster 1 Body", "hit Monster 1 Horn Monster 2 Body", "show");
		Assert.Contains("text Score popup(Clone): 5,000", shown);
		Assert.Contains("text Score popup(Clone): 2x5,000", shown);  // the horn Monster 1 lost carries the chain
		// The total is the sum of the two popups: 5,000 + 2 × 5,000 = 15,000.
		Assert.Contains("text Score: 15,000", shown);

		Pebble second = Program.Find("Pebble 2").GetComponent<Pebble>();
		// Waits up to 2 s for the second pebble to reach its waiting state before its idle
		// animation is read.
		output = Until(() => second.stateMachine.GetCurrentState() is PebbleWaitingToAttackState, 2);
		output += Session.More("wait 0.1");
		Assert.Equal("Idle 0", Anim("Pebble 2"));  // moved up, it waits with the waiting idle, not the left-over idle
		output += Session.More("wait 12.2");  // the round is over, the prince lives, three pebbles are left
		Assert.Contains("numAlive: 3", output);  // the loss check's own line
		Assert.IsType<Play>(State());
		// With a 0.01 tolerance on x, the moved-up Pebble 2 now stands where Pebble 1 started.
		Assert.Equal(30f, At("Pebble 2").x, 2);
		Session.More("key LeftArrow", "wait 0.1", "hit Pebble 2 Prince 1 Body", "wait 1");
		Assert.IsType<Play>(State());  // decided when the round is over
		// The win only comes once the next round is decided, so polling allows up to 13 s.
		output = Until(() => State() is WinState, 13);
		Assert.Contains("GA page: Full/Android/en/Play/Forest_4/Win", output);
	}

	[Fact]
	public void Win_ScoresLeftPebblesSavesTheLevelUnlocksTheNextAndCountsUp()
	{
		// Forest_1 is the level a new game has selected; its popup holds the launch until a touch.
		Session.Run("load Forest_1", "wait 3", "touch", "wait 0.5", "press Launch", "wait 0.1",
			"hit Pebble 1 Prince 1 Body", "hit Pebble 1 Monster 1 Body");
		Until(() => State() is WinState, 14);
		// The saved score, medal flag, completion flag and the next level's unlock are all read
		// from PlayerPrefs right after WinState is reached.
		Assert.Equal(45000, PlayerPrefs.GetInt("lvl_Forest_1_score"));  // a prince and a monster, 2 pebbles left, every monster
		Assert.Equal(1, PlayerPrefs.GetInt("lvl_Forest_1_haveMedal"));
		Assert.Equal(1, PlayerPrefs.GetInt("lvl_Forest_1_noeNormalCompleted"));
		Assert.Equal(1, PlayerPrefs.GetInt("lvl_Forest_2_isUnlocked"));
		Assert.Contains("text Score popup(Clone): 5,000", Session.Show());

		Until(() => Session.Panels() == "Win", 4);
		string shown = Session.Show();
		Assert.Contains("text Kills: 0", shown);
		Assert.Contains("text Win score: 0", shown);
		List<int> counted = new List<int>();
		// Samples the shown score 25 times, 0.1 s apart, over 2.5 s of counting.
		for (int i = 0; i < 25; i++)
		{
			shown = Session.More("wait 0.1", "show");
			counted.Add(int.Parse(Regex.Match(shown, "text Win score: ([0-9,]+)").Groups[1].Value.Replace(",", "")));
		}
		// SkipWhile drops the zeros shown before counting starts. Every later sample must lie
		// between 20,000 and 45,000, so the count never goes below its start or past the final
		// score.
		Assert.All(counted.SkipWhile(score => score == 0), score => Assert.InRange(score, 20000, 45000));  // counted up from the medal's 20,000
		Assert.Contains("text Kills: 2", shown);
		Assert.Contains("text Win score: 45,000", shown);
		Assert.Contains("text Highscore: 45,000", shown);
		Assert.True(Visible("Medal"));
		Assert.True(Visible("New highscore"));
		Assert.DoesNotContain("Go to fun park", Session.Controls());  // no ticket taken

		Session.More("press Next level", "wait 1");
		Assert.Equal("Forest_2", Application.loadedLevelName);
	}

	[Fact]
	public void Loss_ShowsTheNextLevelLayoutByStoreState()
	{
		// The save file unlocks Forest_3 so the level grid lets it be pressed; the pebbles below
		// only strike each other.
		string file = SaveFile(("lvl_Forest_3_isUnlocked", 1));  // its prince is never hit: lost
		string output = Session.RunOn(file, ToForest(3, "wait 2.5", "press Launch", "wait 1", "press Launch", "wait 0.1",
			"hit Pebble 1 Pebble 2", "wait 1", "press Launch", "wait 1", "press Launch", "wait 0.1", "hit Pebble 3 Pebble 4"));
		output += Until(() => Session.Panels() == "Loose", 6);
		// The game's page and event names spell the loss as "Loose", and the test matches that
		// text.
		Assert.Contains("GA page: Full/Android/en/Play/Forest_3/Loose", output);
		Assert.Contains("GA event: Full/Android/en/Play/Forest_3/ingame/loose/Forest_3/0", output);
		string shown = Session.Show();
		Assert.Contains("text Next locked: Finish this level to open the next one", shown);
		Assert.DoesNotContain("Next level", Session.Controls());

		// Purchase answers are held in static state that lasts across tests, so it is set to paid
		// only around the unlock.
		GoogleIAB.TestSetPurchaseAnswer(true);
		Session.More("press Unlock all levels");
		Assert.DoesNotContain("text Next locked", Session.Show());  // neither layout while the store works
		Assert.DoesNotContain("Next level", Session.Controls());
		// The unlock button is gone once the purchase has been handled; only then is Next level
		// checked.
		Until(() => !Session.Controls().Contains("Unlock all levels"), 6);
		// Puts back the default failed answer, so later tests do not get an unexpected purchase.
		GoogleIAB.TestSetPurchaseAnswer(false);
		Session.More("press Next level", "wait 1");
		Assert.Equal("Forest_4", Application.loadedLevelName);
	}

	[Fact]
	public void Hud_PausesContinuesReplaysAndGoesBackToLevelSelect()
	{
		Session.Run(ToForest(1, "wait 3", "touch", "wait 0.5", "press Pause", "key LeftArrow"));
		Assert.Equal("Pause", Session.Panels());
		// Pausing sets timeScale to 0, and continuing must set it back to 1.
		Assert.Equal(0f, Time.timeScale);
		Assert.True(Body("Pebble 1").isKinematic);  // no launch while paused
		Session.More("press Continue");
		Assert.Equal("InGame", Session.Panels());
		Assert.Equal(1f, Time.timeScale);

		Session.More("press Launch", "wait 0.1", "hit Pebble 1 Monster 1 Body", "wait 0.5", "press Pause");
		// Replay reloads the level in play, and the retry page carries the count 1.
		string output = Session.More("press Replay", "wait 0.5");
		Assert.Contains("GA page: Full/Android/en/Play/Forest_1/Retry/1", output);
		Assert.Equal("InGame", Session.Panels());
		Assert.Contains("text Score: 0", Session.Show());
		// After the replay the monster lives again and its horn is attached to it again, so the
		// same hit kills it a second time.
		Assert.False(Program.Find("Monster 1").GetComponent<Monster>().isKilled);
		Assert.NotNull(Program.Find("Monster 1 Horn").GetComponent<Attachment>().transform.parent);
		Assert.Equal(30f, At("Pebble 1").x, 2);
		Session.More("press Launch", "wait 0.1", "hit Pebble 1 Monster 1 Body");
		Assert.True(Program.Find("Monster 1").GetComponent<Monster>().isKilled);  // as good as new

		Session.More("press Pause", "press Levels", "wait 1");
		Assert.Equal("MainMenu", Application.loadedLevelName);
		Assert.Equal("Level", Session.Panels());
	}

	[Fact]
	public void GoldenTicket_PickedUpShowsItsScreenUnlocksTheParkAndLeadsThereFromTheWin()
	{
		// Forest_4 holds a ticket the first pebble can enter right after launch.
		string output = Session.Run("load Forest_4", "wait 2.5", "press Launch", "wait 0.1", "enter Pebble 1 Ticket", "wait 1");
		Assert.Contains("GA page: Full/Android/en/Play/TicketPickup/1", output);
		Assert.Equal(1, PlayerPrefs.GetInt("Tickets_1_Unlocked"));
		Assert.False(Visible("Ticket"));
		Assert.Equal("FlowerFound", Session.Panels());
		Assert.Equal(0f, Time.timeScale);
		Assert.False(Visible("Tap to continue"));
		// 0.6 s are waited after this touch, yet the panel stays, since the prompt was still
		// hidden when the touch came.
		Session.More("touch", "wait 0.6");
		Assert.Equal("FlowerFound", Session.Panels());  // a tap counts once the prompt shows
		Assert.True(Visible("Tap to continue"));
		Session.More("touch");
		Assert.Equal("InGame", Session.Panels());
		Assert.Equal(1f, Time.timeScale);

		Session.More("hit Pebble 1 Prince 1 Body");
		Until(() => Session.Panels() == "Win", 18);
		Session.More("press Go to fun park", "wait 1");
		Assert.Equal("funpark_1", Application.loadedLevelName);
	}

	[Fact]
	public void FunPark_PicksFlowersFollowsThePebbleAndSavesTheTicketScore()
	{
		// At 6.5 s the fun park tour is over and Launch can be pressed.
		Session.Run("load funpark_1", "wait 6.5");  // past the tour
		Vector3 hovering = At("Flower 2");
		Session.More("press Launch", "wait 0.3");
		Vector3 view = Camera.main.transform.position;
		Assert.True(view.x > 20 && view.y < -10);  // from (0,0) toward the pebble near (35,-25)
		Assert.NotEqual(hovering, At("Flower 2"));  // a hovering flower bobs
		string shown = Session.More("enter Pebble 1 Flower 1", "enter Pebble 1 Special flower 1", "show");
		Assert.Contains("text Score popup(Clone): 1,000", shown);
		Assert.Contains("text Score popup(Clone): 20,000", shown);
		// The total is the two flower popups added: 1,000 + 20,000 = 21,000.
		Assert.Contains("text Score: 21,000", shown);
		Assert.False(Visible("Flower 1"));

		string output = "";
		// Each pass waits up to 11 s for the camera mover to be enabled again and for Launch to
		// show, then launches the next pebble.
		for (int i = 0; i < 2; i++)  // with flowers left the park plays on through its last pebble
		{
			Until(() => Camera.main.GetComponent<CameraMover>().enabled && Session.Controls().Contains("Launch"), 11);  // the round hands the camera back
			Assert.IsType<Play>(State());
			output += Session.More("press Launch");
		}
		output += Until(() => State() is WinFlowerPark, 11);
		Assert.Contains("GameCenter: Save 'Funpark', score '21000'", output);
		Assert.Contains("GA event: Full/Android/en/Play/funpark_1/ingame/win/funpark_1/21000", output);
		// The ticket score and pick-up counts are read back through TicketVO after the win.
		Assert.Equal(21000, TicketVO.Score(1));
		Assert.Equal(2, TicketVO.NumPickedUp(1));
		Assert.Equal(1, TicketVO.NumSpecialPickedUp(1));
		Until(() => Session.Show().Contains("text Win score: 21,000"), 3);
		Assert.Contains("text Kills: 1", Session.Show());  // special flowers
	}

	[Fact]
	public void Share_FromTheHudPostsTheLevelAndItsScoreAndRates()
	{
		Session.Run(ToForest(1, "wait 3", "touch", "wait 0.5", "press Pause"));
		Assert.DoesNotContain("Facebook", Session.Controls());
		// All four buttons are pressed in one More call, so the output of every share path is
		// checked together.
		string output = Session.More("press Share", "press Facebook", "press Twitter", "press Rate");
		Assert.Contains("Facebook share: link=", output);
		Assert.Contains("caption=I scored 0 points in Forest -1-. Can you beat me?", output);
		Assert.Contains("GA page: Full/Android/en/Play/Facebook/Post/Success", output);
		Assert.Contains("Post to twitter: Forest -1-, with score: 0", output);
		Assert.Contains("GA page: Full/Android/en/Play/Forest_1/Twitter/Start", output);
		Assert.Contains("GA page: Full/Android/en/Menu/Rate", output);
		Assert.Contains("Review prompt: Rate the game", output);
	}

	[Fact]
	public void Props_PushLiftSlowAndSpeedUpWhatEntersThem()
	{
		string[] launch = { "wait 2.5", "press Launch", "wait 0.1" };
		// Each level is loaded fresh in the same session, so every prop is tested on a newly
		// launched pebble.
		Session.Run(new[] { "load Forest_2" }.Concat(launch).ToArray());  // the geyser is on from 1 s to 4 s
		float vy = Body("Pebble 1").velocity.y;
		Session.More("enter Geyser Pebble 1", "wait 0.05");
		// The geyser adds about 79 to the vertical speed within 0.05 s, measured against the speed
		// just before entering.
		Assert.InRange(Body("Pebble 1").velocity.y - vy, 78f, 80f);

		Session.More(new[] { "load Forest_3" }.Concat(launch).ToArray());
		vy = Body("Pebble 1").velocity.y;
		Session.More("hit Pebble 1 Boing", "wait 0.05");
		Assert.InRange(Body("Pebble 1").velocity.y - vy, 98f, 100f);

		Session.More(new[] { "load Forest_4" }.Concat(launch).ToArray());
		float speed = Body("Pebble 1").velocity.magnitude;
		Session.More("enter Snot geyser Pebble 1", "wait 0.2");
		Assert.True(Body("Pebble 1").velocity.magnitude < speed / 3);
		Session.More("exit Snot geyser Pebble 1");
		// On leaving the snot the pebble's drag is back at 0.1.
		Assert.Equal(0.1f, Body("Pebble 1").drag);

		Session.More(new[] { "load Forest_6" }.Concat(launch).ToArray());
		speed = Body("Pebble 1").velocity.magnitude;
		Session.More("enter Speed flower Pebble 1", "wait 0.05");
		Assert.InRange(Body("Pebble 1").velocity.magnitude - speed, 27f, 30f);

		Session.More(new[] { "load Forest_8" }.Concat(launch).ToArray());  // the fan
		Session.More("hit Pebble 1 Monster 1 Body");
		float vx = Body("Pebble 1").velocity.x;
		// The horn is still at rest along x when the fan blows on it.
		Assert.Equal(0f, Body("Monster 1 Horn").velocity.x);
		Session.More("enter Fan Monster 1 Horn", "enter Fan Pebble 1", "wait 0.2");
		Assert.True(Body("Monster 1 Horn").velocity.x > 1);  // blown away from the fan's middle
		// Entering the fan changes the pebble's x speed by less than 1, while the loose horn is
		// pushed away.
		Assert.InRange(Body("Pebble 1").velocity.x - vx, 0f, 1f);  // pebbles pass
	}

	[Fact]
	public void Camera_SizedByWorldShakesOnImpactAndScrollsAFunPark()
	{
		Session.Run("load Industry_1", "wait 0.1");
		// The orthographic size depends on the world: 60 for Industry, 30 for Forest.
		Assert.Equal(60f, Camera.main.orthographicSize);
		Session.More("load Forest_2", "wait 2.5", "press Launch", "wait 1", "press Launch", "wait 0.1");
		Assert.Equal(30f, Camera.main.orthographicSize);
		Vector3 still = Camera.main.transform.position;
		var shaken = new List<Vector3>();
		// Read before the hit, the midpoint of the two pebbles is where the dust puff must appear.
		Vector3 contact = (At("Pebble 1") + At("Pebble 2")) / 2;
		Session.More("hit Pebble 1 Pebble 2");
		Assert.Equal(contact, At("Dust puff"));  // the spinning pebble's dust shows where it struck
		for (int i = 0; i < 5; i++)
		{
			Session.More("wait 0.02");
			shaken.Add(Camera.main.transform.position);
		}
		// Each of the five samples taken 0.02 s apart has moved from the rest position, but by
		// less than 2 units.
		Assert.All(shaken, p => Assert.True(p != still && Vector3.Distance(p, still) < 2f));
		Session.More("wait 0.3");
		Vector3 after = Camera.main.transform.position;
		Session.More("wait 0.2");
		// Two samples 0.2 s apart must match exactly, so the shaking has stopped, and the camera
		// is back within 0.001 of where it stood.
		Assert.Equal(after, Camera.main.transform.position);  // the jitter is over
		Assert.True(Vector3.Distance(still, after) < 0.001f);  // and the camera back where it stood

		Session.More("load funpark_1", "wait 3.5");
		Vector3 toured = Camera.main.transform.position;
		Assert.True(toured.x > 15 && toured.y < -10);  // the tour's first point: the spawn point
		Assert.Equal("", Session.Panels());
		// The tour runs with no panel open and hands over to the InGame panel within a further 3.5
		// s.
		Until(() => Session.Panels() == "InGame", 3.5f);
		Session.More("swipe -200", "wait 1");  // the tour hands the mover back
		Assert.InRange(Camera.main.transform.position.y, 25f, 40f);
		Session.More("swipe 400", "wait 1");
		Assert.Equal(0f, Camera.main.transform.position.y, 1);
		// A swipe of 20 pixels that starts at another point must move nothing: the drag is
		// measured from its own first touch, not from where the last swipe ended.
		Program.Swipe(0, -20, new Vector2(200, 320));  // 20 pixels down from elsewhere: a drag measures from its own first touch
		Session.More("wait 1");
		Assert.Equal(0f, Camera.main.transform.position.y, 1);
	}

	[Fact]
	public void Progress_IsReadBackOnTheNextRun()
	{
		// A fresh, empty save file, shared by both runs below, so the second run reads what the
		// first one wrote.
		string file = SaveFile();
		Session.RunOn(file, ToForest(1, "wait 3", "touch", "wait 0.5", "press Launch", "wait 0.1", "hit Pebble 1 Prince 1 Body"));
		string output = Until(() => State() is WinState, 11);
		Assert.Contains("GameCenter: Save 'Forest', score '20000'", output);

		// The second RunOn starts over the same file; "show" is called once on the world panel and
		// once on the level grid.
		string shown = Session.RunOn(file, Session.ToMenu.Concat(new[] { "press Play", "wait 1", "show", "press Forest", "wait 1", "show" }).ToArray());
		Assert.Contains("text Total Score: Total score 20,000", shown);
		Assert.Contains("text Level Number: 2", shown);
		Assert.Contains("text Level Enemies: 0/2", shown);
	}

	// ---- the rules the level jobs rest on ----

	[Fact]
	public void Win_WithoutEveryMonsterEarnsNoMedalAndATieIsNoNewHighscore()
	{
		string file = SaveFile(("lvl_Forest_4_isUnlocked", 1));
		string[] killPrince = ToForest(4, "wait 2.5", "press Launch", "wait 0.1", "hit Pebble 1 Prince 1 Body");
		Session.RunOn(file, killPrince);
		Until(() => Session.Show().Contains("text Win score: 25,000"), 20);
		// Killing only the prince wins the level but gives no medal; the next level is unlocked
		// all the same.
		Assert.Equal(25000, PlayerPrefs.GetInt("lvl_Forest_4_score"));  // the prince and 3 pebbles left, no bonus
		Assert.Equal(0, PlayerPrefs.GetInt("lvl_Forest_4_haveMedal"));
		Assert.Equal(1, PlayerPrefs.GetInt("lvl_Forest_5_isUnlocked"));
		string shown = Session.Show();
		Assert.Contains("text Kills: 1", shown);
		Assert.Contains("text Win score: 25,000", shown);
		Assert.False(Visible("Medal"));
		Assert.True(Visible("New highscore"));

		// The same run over the same file reaches the same 25,000, which equals the stored
		// highscore and so is not new.
		Session.RunOn(file, killPrince);
		Until(() => Session.Show().Contains("text Win score: 25,000"), 20);
		shown = Session.More("wait 0.5", "show");
		Assert.Contains("text Highscore: 25,000", shown);
		Assert.False(Visible("New highscore"));
	}

	[Fact]
	public void Win_OfAWorldsLastLevelUnlocksTheNextWorldAndTheMenuOpensThere()
	{
		Session.Run("wait 0.1");
		// Set by hand because the level is loaded directly instead of being picked from the grid.
		GameSave.Instance.SetCurrentLevel("Forest_12");  // as its item on the level grid's second page does
		Session.More("load Forest_12", "wait 2.5", "press Launch", "wait 0.1", "hit Pebble 1 King 1 Body");
		// The first hit leaves the king alive; the second hit in the next step kills it.
		Assert.False(Program.Find("King 1").GetComponent<Monster>().isKilled);  // a king takes two hits
		Session.More("hit Pebble 1 King 1 Body", "hit Pebble 1 Prince 1 Body", "hit Pebble 1 Prince 2 Body", "hit Pebble 1 Prince 3 Body");
		Until(() => State() is WinState, 14);
		// Winning the last Forest level unlocks the Cave world and its first level.
		Assert.Equal(1, PlayerPrefs.GetInt("world_Cave_isUnlocked"));
		Assert.Equal(1, PlayerPrefs.GetInt("lvl_Cave_1_isUnlocked"));

		Session.More("wait 5", "press Levels", "wait 1");
		Assert.Equal("World", Session.Panels());
		Assert.DoesNotContain("text Cave Locked", Session.Show());
	}

	[Fact]
	public void Ticket_OnceTakenStaysGoneOnReplayAndOnTheNextVisit()
	{
		// After the pick-up and its screen, Replay reloads the level, and the ticket must stay
		// hidden.
		Session.Run("load Forest_4", "wait 2.5", "press Launch", "wait 0.1", "enter Pebble 1 Ticket", "wait 1.6", "touch", "press Pause", "press Replay", "wait 0.5");
		Assert.False(Visible("Ticket"));
		Session.More("press Launch", "wait 0.1", "enter Pebble 1 Ticket");
		Assert.Equal("InGame", Session.Panels());

		// A new visit to the level does not create the taken ticket at all.
		Session.More("load Forest_4", "wait 0.5");
		Assert.Null(Program.Find("Ticket"));
	}

	[Fact]
	public void Chain_GrowsByOneWithEachPartAKillThrowsOffButNoPartHurtsItsOwnMonster()
	{
		Session.Run("load Forest_4", "wait 2.5", "press Launch", "wait 0.1");
		// Each hit comes from a part thrown off by the kill before it, so the chain grows by one
		// with each hit.
		string shown = Session.More("hit Pebble 1 Monster 1 Body", "hit Monster 1 Horn Monster 2 Body", "hit Monster 2 Eye Monster 3 Body",
			"hit Monster 3 Horn Prince 1 Crown", "hit Prince 1 Crown Prince 1 Body", "show");
		Assert.Contains("text Score popup(Clone): 3x5,000", shown);  // the eye of a monster killed at 2x
		Assert.Contains("text Score popup(Clone): 4x250", shown);  // a crown knocked off by a part at 3x
		Assert.Null(Program.Find("Prince 1 Crown").transform.parent);
		Assert.False(Program.Find("Prince 1").GetComponent<Monster>().isKilled);
		// The total is the four popups added: 5,000 + 2 × 5,000 + 3 × 5,000 + 4 × 250 = 31,000.
		// The crown then hitting its own prince adds nothing and does not kill him.
		Assert.Contains("text Score: 31,000", shown);
	}
}

