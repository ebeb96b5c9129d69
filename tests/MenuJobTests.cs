/*
 * Acceptance tests that play the game through Session's text commands ("wait", "press", "key",
 * "swipe", "load", "enter") and then check the captured output lines, PlayerPrefs, the loaded
 * scene and the panels, controls and texts on screen. Each test either starts a game with
 * Session.Run, or goes to the main menu through Menu with an optional save file, and then goes on
 * with Session.More. A test that writes a save file registers it in the shared list, and Dispose
 * deletes every file in that list and sets the purchase answer back to failing, so that one test's
 * paid purchase or leftover file cannot affect the next test.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>The menu jobs of DESIGN.md (1-9, 16-19, 22, 23), then the rules they rest on, played through the host.</summary>
public class MenuJobTests : IDisposable
{
	/// <summary>
	/// Paths of save files made for this test instance, handed to Session.SaveFile and deleted in
	/// Dispose.
	/// </summary>
	readonly List<string> files = new List<string>();

	/// <summary>
	/// xUnit calls this after each test, because each test gets its own instance of the class.
	/// </summary>
	public void Dispose()
	{
		GoogleIAB.TestSetPurchaseAnswer(false);
		foreach (string f in files)
			File.Delete(f);
	}

	/// <summary>A fresh game (with the save file, if any) taken to the main menu, then the commands.</summary>
	static string Menu(string file, params string[] commands)
	{
		// Prepends Session.ToMenu to the caller's commands, so every caller starts from the main
		// menu; a null file means no save file is used.
		return Session.RunOn(file, Session.ToMenu.Concat(commands).ToArray());
	}

	static int Count(string text, string part)
	{
		// Counts lines rather than occurrences: the Show text has one element per line, so 9 means
		// nine elements whose line contains the part.
		return text.Split('\n').Count(l => l.Contains(part));
	}

	// ---- one test per menu job ----

	[Fact]
	public void Boot_SplashSetsLanguageAndReleaseThenGoesToMenuByTapOrTime()
	{
		// 0.5 + 0.5 s with a tap between them: the scene is still Splash one second in.
		string output = Session.Run("wait 0.5", "press Continue", "wait 0.5");
		Assert.Equal("Splash", Application.loadedLevelName);  // a tap in the first second is ignored
		Assert.Equal("en", PlayerPrefs.GetString("DEFAULT_LANGUAGE"));
		Assert.Equal(1, PlayerPrefs.GetInt("VERSION_RELEASE"));
		Assert.Contains("GA page: Full/Android/en/Boot", output);
		// The same tap after the first second moves on to the menu.
		Session.More("press Continue", "wait 0.1");
		Assert.Equal("MainMenu", Application.loadedLevelName);

		// With no tap, the splash gives way to the menu on its own between 3.9 s and 4.1 s.
		Session.Run("wait 3.9");
		Assert.Equal("Splash", Application.loadedLevelName);
		Session.More("wait 0.2");
		Assert.Equal("MainMenu", Application.loadedLevelName);
	}

	[Fact]
	public void MainMenu_StartPanelAnimatesInAsksForReviewAndEscapeQuits()
	{
		// The review prompt shows up within 1.7 s of boot, while the panel's buttons are still
		// animating in.
		string output = Session.Run("wait 1.5", "press Continue", "wait 0.2");
		Assert.Contains("Review prompt: Rate the game / Do you enjoy the game?", output);
		Assert.Equal("Start", Session.Panels());
		Assert.DoesNotContain("Play", Session.Controls());
		Assert.DoesNotContain("Rate", Session.Controls());
		// The Play and Rate controls are present only after the panel has finished animating,
		// which takes at most 6 more seconds.
		Session.More("wait 6");
		Assert.Contains("Play", Session.Controls());
		Assert.Contains("Rate", Session.Controls());
		Assert.DoesNotContain("GameCenter", Session.Controls());  // removed on Android
		Assert.Contains("Application.Quit", Session.More("key Escape"));
	}

	[Fact]
	public void ChangeLanguage_ReloadsThroughSplashWithTheNewPhrases()
	{
		// With no save file, the language comes from the splash's default, English here.
		Menu(null);
		Assert.Contains("text Play Label: Play", Session.Show());
		Session.More("press Language DE");
		Assert.Equal("Splash", Application.loadedLevelName);
		// 5 s covers the splash's 4 s timeout, and the Boot page is reported again under the new
		// language code.
		string output = Session.More("wait 5");
		Assert.Contains("GA page: Full/Android/de/Boot", output);
		Assert.Equal("MainMenu", Application.loadedLevelName);
		Assert.Equal("Start", Session.Panels());
		Assert.Contains("text Play Label: Spielen", Session.Show());
		Assert.Equal("de", PlayerPrefs.GetString("DEFAULT_LANGUAGE"));
	}

	[Fact]
	public void Sound_OffAndOnIsKeptInPlayerPrefs()
	{
		// An empty save file, so that two Menu runs on the same file act as two starts of one
		// install.
		string file = Session.SaveFile(files, () => { });
		Menu(file, "press Sound Off");
		// GetFloat defaults to 1 here, so reading 0 proves that a 0 was stored and not just that
		// the key is missing.
		Assert.Equal(0f, PlayerPrefs.GetFloat("Volume_Setting", 1));
		Assert.Equal(0f, AudioListener.volume);

		// The stored volume is applied on start, and the toggle shows the opposite action, Sound
		// On.
		Menu(file);  // the next start
		Assert.Equal(0f, AudioListener.volume);
		Assert.Contains("Sound On", Session.Controls());
		Assert.DoesNotContain("Sound Off", Session.Controls());
		Session.More("press Sound On");
		Assert.Equal(1f, PlayerPrefs.GetFloat("Volume_Setting", 1));
		Assert.Equal(1f, AudioListener.volume);
		Assert.Contains("Sound Off", Session.Controls());
	}

	[Fact]
	public void ResetGameData_KeepsLanguageAppTypeAndDonateButDropsProgress()
	{
		// Language, app type and donation are kept, while level, world and ticket progress are
		// seeded to check that they are dropped.
		string file = Session.SaveFile(files, () =>
		{
			PlayerPrefs.SetString("DEFAULT_LANGUAGE", "se");
			PlayerPrefs.SetString("APP_TYPE", "GAME");
			PlayerPrefs.SetInt("UNLOCKED_FREEMIUM_DONATE", 1);
			PlayerPrefs.SetInt("UNLOCKED_LEVELS", 1);
			PlayerPrefs.SetInt("lvl_Forest_2_isUnlocked", 1);
			PlayerPrefs.SetInt("lvl_Forest_1_score", 500);
			PlayerPrefs.SetInt("world_Cave_isUnlocked", 1);
			PlayerPrefs.SetInt("Tickets_1_Unlocked", 1);
		});
		// Reset reports the page under the stored language, se, and reloads through the splash.
		string output = Menu(file, "press Reset");
		Assert.Contains("GA page: Full/Android/se/Menu/ResetApplication", output);
		Assert.Equal("Splash", Application.loadedLevelName);
		Assert.Equal("se", PlayerPrefs.GetString("DEFAULT_LANGUAGE"));
		Assert.Equal("GAME", PlayerPrefs.GetString("APP_TYPE"));
		// UNLOCKED_FREEMIUM reads 1 afterwards even though the save never set it.
		Assert.Equal(1, PlayerPrefs.GetInt("UNLOCKED_FREEMIUM"));
		Assert.Equal(1, PlayerPrefs.GetInt("UNLOCKED_FREEMIUM_DONATE"));
		Assert.Equal(0, PlayerPrefs.GetInt("UNLOCKED_LEVELS"));
		Assert.Equal(0, PlayerPrefs.GetInt("lvl_Forest_2_isUnlocked"));
		Assert.Equal(0, PlayerPrefs.GetInt("Tickets_1_Unlocked"));

		// After 9 s the menu is back, and both the store button and the Swedish world screen show
		// that the progress is gone.
		Session.More("wait 9");
		Assert.Contains("Unlock Levels", Session.Controls());  // to be bought again
		Session.More("press Play", "wait 1");
		string shown = Session.Show();
		Assert.Contains("text Total Score: Total poäng 0", shown);
		Assert.Contains("text Cave Locked: Låst", shown);
	}

	[Fact]
	public void WorldSelect_ShowsEachWorldsStateAndOpensUnlockedOnes()
	{
		// Seeds a Forest level with a score, medal and kills, an unlocked Cave, and a ticket
		// score.
		string file = Session.SaveFile(files, () =>
		{
			PlayerPrefs.SetInt("lvl_Forest_2_isUnlocked", 1);
			PlayerPrefs.SetInt("lvl_Forest_1_score", 1200);
			PlayerPrefs.SetInt("lvl_Forest_1_haveMedal", 1);
			PlayerPrefs.SetInt("lvl_Forest_1_noeNormalCompleted", 2);
			PlayerPrefs.SetInt("world_Cave_isUnlocked", 1);
			PlayerPrefs.SetInt("lvl_Cave_1_isUnlocked", 1);
			PlayerPrefs.SetInt("Tickets_1_Score", 300);
		});
		Menu(file, "press Play", "wait 1");
		string shown = Session.Show();
		// The total adds level and ticket scores: 1200 from Forest_1 + 300 from ticket 1 = 1,500.
		Assert.Contains("text Total Score: Total score 1,500", shown);
		Assert.Contains("text Forest Medals: 1", shown);
		Assert.Contains("text Forest Enemies Killed: 2", shown);
		Assert.Contains("text Forest Enemies Total: /", shown);
		Assert.Contains("text Forest Score: Score 1,200", shown);
		Assert.Contains("text Cave Name: Cave", shown);
		// An unlocked world shows its name but no locked label and no score line, while a locked
		// one shows Locked and gives no control to press.
		Assert.DoesNotContain("text Cave Locked", shown);
		Assert.DoesNotContain("text Cave Score", shown);
		Assert.Contains("text Industry Locked: Locked", shown);
		Assert.Contains("Cave", Session.Controls());
		Assert.DoesNotContain("Industry", Session.Controls());

		Session.More("key Escape");
		Assert.Equal("Start", Session.Panels());
		// Escape goes back to Start; opening Cave again logs the world change and shows its level
		// grid.
		string output = Session.More("wait 1", "press Play", "wait 1", "press Cave");
		Assert.Contains("Forest -> Cave", output);
		Assert.Equal("Level", Session.Panels());
	}

	[Fact]
	public void LevelSelect_ShowsTheGridPlaysVideoAndLoadsUnlockedLevels()
	{
		// Forest_1 needs no entry to be unlocked, so levels 1, 2 and 11 are open and the other
		// nine are locked.
		string file = Session.SaveFile(files, () =>
		{
			PlayerPrefs.SetInt("lvl_Forest_2_isUnlocked", 1);
			PlayerPrefs.SetInt("lvl_Forest_2_haveMedal", 1);
			PlayerPrefs.SetInt("lvl_Forest_2_noeNormalCompleted", 1);
			PlayerPrefs.SetInt("lvl_Forest_11_isUnlocked", 1);
		});
		Menu(file, "press Play", "wait 1", "press Forest", "wait 1");
		string shown = Session.Show();
		Assert.Equal("Level", Session.Panels());
		Assert.Contains("text Level Number: 1", shown);
		Assert.Contains("text Level Number: 2", shown);
		Assert.Contains("text Level Enemies: 1/", shown);
		Assert.Contains("text Level Number: 11", shown);
		Assert.DoesNotContain("text Level Number: 3", shown);
		Assert.Equal(9, Count(shown, "text Level Locked: Locked"));
		// Only Forest_2 has a medal, so exactly one active Medal object is expected.
		Assert.Single(Engine.Objects, g => g.name == "Medal" && g.activeInHierarchy);

		// A locked level loads nothing, so no load line appears in the output.
		Assert.DoesNotContain("Load Level", Session.More("press Level 4", "wait 1"));  // locked
		string output = Session.More("press Video");
		Assert.Contains("GA page: Full/Android/en/Menu/Video/Forest", output);
		Assert.Contains("OpenURL: https://www.youtube.com/watch?v=YOUR_FOREST_VIDEO_ID", output);
		Session.More("swipe 0 -300", "key Escape");
		Assert.Equal("World", Session.Panels());

		// The grid opens again on its first page and pages by a sideways drag: level 11 heads the second page.
		output = Session.More("press Forest", "wait 1", "swipe 0 -300", "press Level 1", "wait 1");
		// Buttons are named by their slot on the page, so the second page's Level 1 loads
		// Forest_11, which means ten levels to a page.
		Assert.Contains("Load Level: Forest_11", output);
		Assert.Equal("Forest_11", Application.loadedLevelName);
	}

	[Fact]
	public void FunParkSelect_UnlocksParksByTicketAndPlaysThem()
	{
		// Only ticket 2 is unlocked, so fun park 2 gets a playable control and a score line, while
		// park 1 gets only its Locked control.
		string file = Session.SaveFile(files, () =>
		{
			PlayerPrefs.SetInt("Tickets_2_Unlocked", 1);
			PlayerPrefs.SetInt("Tickets_2_Score", 450);
		});
		Menu(file, "press Play", "wait 1", "press FlowerPark", "wait 1");
		Assert.Equal("FlowerPark", Session.Panels());
		string shown = Session.Show();
		Assert.Contains("text Fun Park 2 Id: 2", shown);
		Assert.Contains("text Fun Park 2 Score: 450", shown);
		Assert.DoesNotContain("text Fun Park 1 Score", shown);
		List<string> controls = Session.Controls();
		Assert.Contains("Fun Park 2", controls);
		Assert.Contains("Fun Park 1 Locked", controls);
		Assert.DoesNotContain("Fun Park 1", controls);
		Assert.DoesNotContain("Fun Park 2 Locked", controls);

		Assert.Contains("OpenURL: https://www.youtube.com/watch?v=YOUR_FUNPARK_VIDEO_ID", Session.More("press Video"));
		// Pressing a locked park loads nothing: the menu scene stays.
		Session.More("press Fun Park 1 Locked", "wait 1");
		Assert.Equal("MainMenu", Application.loadedLevelName);
		Session.More("press Fun Park 2", "wait 1");
		Assert.Equal("funpark_2", Application.loadedLevelName);
	}

	[Fact]
	public void Loading_CoversTheMenuLoadsTheStoredSceneOnceThenTheSelectedLevel()
	{
		// Picking a fun park puts up BackgroundLoading and removes the menu panels at once.
		Menu(Session.SaveFile(files, () => PlayerPrefs.SetInt("Tickets_1_Unlocked", 1)), "press Play", "wait 1", "press FlowerPark", "wait 1", "press Fun Park 1");
		Assert.Equal("", Session.Panels());  // the menu is dismissed under the loading screen
		Assert.NotNull(Program.Find("BackgroundLoading"));
		// The level has loaded within 0.5 s, while the loading cover is still present; it is gone
		// 3 s later.
		Session.More("wait 0.5");
		Assert.Equal("funpark_1", Application.loadedLevelName);
		Assert.NotNull(Program.Find("BackgroundLoading"));
		Session.More("wait 3");
		Assert.Null(Program.Find("BackgroundLoading"));  // faded out and gone

		// Back in the menu, the panel that was open when the level started is shown again.
		Session.More("load MainMenu", "wait 1");
		Assert.Equal("FlowerPark", Session.Panels());  // the panel the menu was left on
		string output = Session.More("press Back", "wait 1", "press Forest", "wait 1", "press Level 1", "wait 1");
		Assert.Contains("Load Level: Forest_1", output);  // the stored scene was used once
		Assert.Equal("Forest_1", Application.loadedLevelName);
	}

	[Fact]
	public void Store_PurchasesFailUnpaidAndUnlockWhenPaid()
	{
		Menu(null);
		// Each pair is a store button and the part of the GA page path that it reports.
		var buttons = new[] { new[] { "Unlock Levels", "Levels" }, new[] { "Buy", "Freemium" }, new[] { "Donate", "Freemium/Donate" } };
		foreach (string[] b in buttons)
		{
			// With the default failing answer, each purchase reports Failed and shows the failure
			// alert within 6 s, and nothing gets unlocked.
			string output = Session.More("press " + b[0], "wait 6");
			Assert.Contains("GA page: Full/Android/en/Menu/StoreUnlock/" + b[1] + "/Buy/Failed", output);
			Assert.Contains("Alert: Purchase failed / The purchase could not be completed. [OK]", output);
		}
		Assert.Equal(0, PlayerPrefs.GetInt("UNLOCKED_LEVELS"));
		Assert.Equal(0, PlayerPrefs.GetInt("UNLOCKED_FREEMIUM"));

		// Dispose sets this back to false, so the paid answer cannot leak into later tests.
		GoogleIAB.TestSetPurchaseAnswer(true);
		string paid = Session.More("press Unlock Levels", "wait 6");
		Assert.Contains("Alert: Thank you! / All levels are now unlocked. [Great]", paid);
		Assert.Equal(1, PlayerPrefs.GetInt("UNLOCKED_LEVELS"));
		Assert.Equal(1, PlayerPrefs.GetInt("lvl_Industry_12_isUnlocked"));
		Assert.Equal("Splash", Application.loadedLevelName);
		// A paid unlock reloads through the splash; after 9 s the menu no longer offers Unlock
		// Levels and Cave is open.
		Session.More("wait 9");
		Assert.DoesNotContain("Unlock Levels", Session.Controls());

		Session.More("press Play", "wait 1");
		Assert.DoesNotContain("text Cave Locked", Session.Show());
		Assert.Contains("OpenURL: https://play.google.com/store/apps/details?id=", Session.More("press btnBuy"));
	}

	[Fact]
	public void Social_SharesOnFacebookAndTwitterAndRates()
	{
		// With no save file, the share buttons stay hidden until Like is pressed.
		Menu(null);
		Assert.DoesNotContain("Facebook", Session.Controls());  // behind the Like button
		// The 2 s wait lets the Twitter post report success before Rate is pressed.
		string output = Session.More("press Like", "press Facebook", "press Twitter", "wait 2", "press Rate");
		Assert.Contains("Facebook share: link=", output);
		Assert.Contains("GA page: Full/Android/en/Menu/Facebook/Post/Success", output);
		Assert.Contains("Twitter status: Pebbles, monsters and golden tickets: come and play with me!", output);
		Assert.Contains("GA page: Full/Android/en/Menu/MainMenu/Twitter/Post/Success", output);
		Assert.Contains("GA page: Full/Android/en/Menu/Rate", output);
		Assert.Contains("Review prompt: Rate the game", output);
		Session.More("press Like");
		Assert.DoesNotContain("Facebook", Session.Controls());  // the second tap closes them
	}

	[Fact]
	public void Texts_AreLocalizedAsTheMenusShowThem()
	{
		// Each assertion below names, in its comment, the component whose output it checks under
		// Japanese.
		Menu(Session.SaveFile(files, () => PlayerPrefs.SetString("DEFAULT_LANGUAGE", "jp")));
		string shown = Session.Show();
		Assert.Contains("text Play Label: プレイ", shown);  // GuiTextLocalizer
		Assert.Contains("text Version: V 0.42 (10)", shown);  // VersionDisplay
		// The label's line spacing is expected to be 1.1 under Japanese.
		Assert.Equal(1.1f, Program.Find("Play Label").GetComponent<SpriteText>().lineSpacing);
		GameObject ui = Program.Find("UIManager");  // FontSelector
		Assert.Same(ui.GetComponent<FontSelector>().japaneseFont, ui.GetComponent<UIManager>().defaultFont);
		Assert.Contains("OpenURL: https://YOUR_WEBSITE_DOMAIN/", Session.More("press Website"));  // LinkLocalizer
		Session.More("press Play", "wait 1");
		Assert.Contains("text FlowerPark Score: スコア 0", Session.Show());  // WorldMenuItemFunpark
	}

	[Fact]
	public void ScreenFixers_PlaceForA960x640Screen()
	{
		// The expected positions assume 64 pixels a unit, so the 960 x 640 screen spans x from
		// -7.5 to 7.5 and y from -5 to 5.
		Session.Run("wait 0.1");
		Vector3 proceed = Program.Find("Continue").transform.position;  // EZPlacementResolutionFixer: 60 px up
		Assert.Equal(0f, proceed.x, 3);
		// 60 px above the bottom edge: -5 + 0.9375 = -4.0625.
		Assert.Equal(-5f + 60f / 64f, proceed.y, 3);

		Menu(null);
		Vector3 sound = Program.Find("Sound").transform.position;  // EZScreenDeviceFix: 70 px from the corner
		// 70 px in from the bottom-right corner: x = 7.5 - 1.09375 = 6.40625 and y = -5 + 1.09375
		// = -3.90625.
		Assert.Equal(7.5f - 70f / 64f, sound.x, 3);
		Assert.Equal(-5f + 70f / 64f, sound.y, 3);
		Session.More("press Play", "wait 1");
		Vector2 area = Program.Find("World List").GetComponent<UIScrollList>().viewableArea;  // ScrollSizeFixer
		Assert.Equal(new Vector2(500, 640), area);
	}

	[Fact]
	public void Movie_PlaysToTheEndOfTheSwipeThenLoadsTheLevel()
	{
		// After one 320 px swipe the movie is still running, with the Cave Movie object present
		// and no Forest Movie.
		Session.Run("load Movie", "wait 0.5", "swipe 320");
		Assert.Equal("Movie", Application.loadedLevelName);
		Assert.NotNull(Program.Find("Cave Movie"));
		Assert.Null(Program.Find("Forest Movie"));
		// A second swipe reaches the end of the strip, and within 1 s Forest_1 is loaded.
		string output = Session.More("swipe 320", "wait 1");  // the strip's end
		Assert.Contains("Load Level: Forest_1", output);
		Assert.Equal("Forest_1", Application.loadedLevelName);
	}

	// ---- the rules the jobs rest on ----

	[Fact]
	public void Splash_MapsTheSystemLanguageUnlessOneIsStored()
	{
		// System language to stored code; French has no entry of its own and falls back to en.
		var cases = new Dictionary<SystemLanguage, string>
		{
			{ SystemLanguage.German, "de" }, { SystemLanguage.Danish, "dk" }, { SystemLanguage.Finnish, "fi" },
			{ SystemLanguage.Norwegian, "no" }, { SystemLanguage.Swedish, "se" }, { SystemLanguage.French, "en" }
		};
		foreach (var c in cases)
		{
			Session.Run("wait 0.1");
			// Clearing PlayerPrefs and the remembered language makes each case act as a new
			// install reading Application.systemLanguage.
			PlayerPrefs.DeleteAll();
			Session.ForgetLanguage();  // a new install
			Application.systemLanguage = c.Key;
			string output = Session.More("load Splash", "wait 0.1");
			Assert.Equal(c.Value, PlayerPrefs.GetString("DEFAULT_LANGUAGE"));
			Assert.Contains("GA page: Full/Android/" + c.Value + "/Boot", output);
		}
		// A stored language wins even when it is one that the mapping never gives.
		PlayerPrefs.SetString("DEFAULT_LANGUAGE", "it");
		Session.More("load Splash", "wait 0.1");
		Assert.Equal("it", PlayerPrefs.GetString("DEFAULT_LANGUAGE"));
	}

	[Fact]
	public void Splash_RunsTheFullVersionWhateverAppTypeIsStored()
	{
		// Settings.ForceFullVersion: a stored FREE still gives the full menus, and none is stored for a new install.
		Menu(Session.SaveFile(files, () => PlayerPrefs.SetString("APP_TYPE", "FREE")), "press Play", "wait 1");
		// The stored FREE is read yet the app type is GAME, and the full-version FlowerPark world
		// is offered.
		Assert.Equal(PublishVersion.VERSION.GAME, PublishVersion.appType);
		Assert.Contains("FlowerPark", Session.Controls());
		// Back on Start, the Buy button is present once the panel has finished animating in.
		Session.More("press Back", "wait 6");
		Assert.Contains("Buy", Session.Controls());

		// A start without a save file leaves APP_TYPE empty, but the app type is still GAME.
		Session.Run("wait 0.1");
		Assert.Equal("", PlayerPrefs.GetString("APP_TYPE"));
		Assert.Equal(PublishVersion.VERSION.GAME, PublishVersion.appType);
	}

	[Fact]
	public void Store_SavedPurchasesAreRestoredAndUnlockWithoutBilling()
	{
		// Saved purchase flags stand in for an earlier purchase on this install.
		string file = Session.SaveFile(files, () =>
		{
			PlayerPrefs.SetInt("UNLOCKED_LEVELS", 1);
			PlayerPrefs.SetInt("UNLOCKED_FREEMIUM_DONATE", 1);
		});
		string output = Menu(file);
		// The store logs the saved purchase on start and hides Unlock Levels.
		Assert.Contains("Store: has bought", output);
		Assert.DoesNotContain("Unlock Levels", Session.Controls());
		// Donate is answered from the saved flag, with no progress dialog from billing, and the
		// unlock thanks the player and restarts through the splash.
		output = Session.More("press Donate");
		Assert.Contains("#Store: local freemium", output);
		Assert.DoesNotContain("Progress dialog:", output);
		Assert.Contains("Alert: Thank you! / The full game is now unlocked. Enjoy all the worlds! [Great]", output);
		Assert.Equal("Splash", Application.loadedLevelName);
	}
}
