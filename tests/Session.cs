using System;
using System.IO;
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
		GoogleIAB.TestSetPurchaseAnswer(false);
		IAPSamsung.TestSetPurchaseAnswer(false);
		return Capture(() => { Program.Start(prefsFile); Execute(commands); });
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
