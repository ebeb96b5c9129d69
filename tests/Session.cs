using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

// The engine stand-in is one static world, so tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Runs the game through the host as a player would: from the splash, typed commands, printed output.</summary>
public static class Session
{
	/// <summary>The commands that take a fresh game from the splash to the main menu's start panel.</summary>
	public static readonly string[] ToMenu = { "wait 1.5", "press Continue", "wait 6" };

	/// <summary>Starts a fresh game with its PlayerPrefs in prefsFile (null: in memory) and runs the commands; returns all that was printed.</summary>
	public static string RunOn(string prefsFile, params string[] commands)
	{
		Localization.isReady = false;
		ForgetLanguage();
		GoogleIAB.TestSetPurchaseAnswer(false);
		IAPSamsung.TestSetPurchaseAnswer(false);
		return Capture(() => { Program.Start(prefsFile); Execute(commands); });
	}

	/// <summary>Drops the language Localization keeps, as a new start of the program would.</summary>
	public static void ForgetLanguage()
	{
		typeof(Localization).GetField("language", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
	}

	/// <summary>Starts a fresh game with its PlayerPrefs in memory and runs the commands; returns all that was printed.</summary>
	public static string Run(params string[] commands)
	{
		return RunOn(null, commands);
	}

	/// <summary>Runs more commands in the running game; returns what they printed.</summary>
	public static string More(params string[] commands)
	{
		return Capture(() => Execute(commands));
	}

	/// <summary>What `show` prints now.</summary>
	public static string Show()
	{
		return More("show");
	}

	/// <summary>The active panels, as `show` lists them.</summary>
	public static string Panels()
	{
		return Show().Split('\n').First(l => l.StartsWith("panels:")).Substring(7).Trim();
	}

	/// <summary>The names of the controls a player can press now.</summary>
	public static List<string> Controls()
	{
		return Program.Controls().Select(c => c.name.Replace("(Clone)", "")).ToList();
	}

	/// <summary>A new PlayerPrefs file (in the test's list of files), as a fresh run left it and then changed by save.</summary>
	public static string SaveFile(List<string> files, Action save)
	{
		string file = Path.Combine(Path.GetTempPath(), "session-" + Guid.NewGuid() + ".prefs");
		files.Add(file);
		RunOn(file, "wait 0.1");
		save();
		return file;
	}

	static void Execute(string[] commands)
	{
		foreach (string c in commands)
			Program.Execute(c);
	}

	static string Capture(Action run)
	{
		TextWriter console = Console.Out;
		StringWriter output = new StringWriter();
		Console.SetOut(output);
		try
		{
			run();
		}
		finally
		{
			Console.SetOut(console);
		}
		return output.ToString();
	}
}
