// The start: a console program that does the Unity engine's part for the game. It sets the screen,
// layers and PlayerPrefs file, registers the scenes (built in code, see Scenes*.cs), loads "Splash",
// then runs frames at 60 per second as the typed commands ask.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine;

public static class Program
{
	public const float FrameTime = 1f / 60f;

	public static int Main(string[] args)
	{
		string prefs = "game.prefs";
		for (int i = 0; i + 1 < args.Length; i++)
			if (args[i] == "--prefs") prefs = args[i + 1];
		Start(prefs);
		string line;
		while ((line = Console.ReadLine()) != null)
			if (!Execute(line)) break;
		return 0;
	}

	/// <summary>Starts the game from the splash with the given PlayerPrefs file (null: memory only).</summary>
	public static void Start(string prefsFile)
	{
		Engine.Reset();
		Screen.SetResolution(960, 640, true);
		Layers.Register();
		Engine.PlayerPrefsFile = prefsFile;
		Scenes.Register();
		Application.LoadLevel("Splash");
		Frames(1);
	}

	public static void Frames(int count)
	{
		for (int i = 0; i < count; i++)
			Engine.Frame(FrameTime);
	}

	/// <summary>Runs one typed command; false on quit.</summary>
	public static bool Execute(string line)
	{
		string[] w = line.Trim().Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
		if (w.Length == 0 || w[0].StartsWith("#")) return true;
		switch (w[0])
		{
			case "quit":
				return false;
			case "wait":
				float seconds;
				if (w.Length < 2 || !float.TryParse(w[1], NumberStyles.Float, CultureInfo.InvariantCulture, out seconds))
					Console.WriteLine("usage: wait SECONDS");
				else
					Frames(Math.Max(1, (int)Math.Round(seconds / FrameTime)));
				break;
			case "press":
				Press(string.Join(" ", w.Skip(1)));
				break;
			case "key":
				KeyCode key;
				if (w.Length < 2 || !Enum.TryParse(w[1], true, out key))
				{
					Console.WriteLine("unknown key: " + (w.Length < 2 ? "" : w[1]));
					break;
				}
				Engine.KeyDown(key);
				Frames(1);
				Engine.KeyUp(key);
				Frames(1);
				break;
			case "touch":
				Engine.SetTouches(new Touch { position = new Vector2(Screen.width / 2, Screen.height / 2), phase = TouchPhase.Began });
				Frames(1);
				break;
			case "swipe":
				float dy;
				if (w.Length < 2 || !float.TryParse(w[1], NumberStyles.Float, CultureInfo.InvariantCulture, out dy))
				{
					Console.WriteLine("usage: swipe DY");
					break;
				}
				Swipe(dy);
				break;
			case "hit":
			case "enter":
			case "exit":
				Contact(w);
				break;
			case "load":
				if (w.Length < 2) { Console.WriteLine("usage: load SCENE"); break; }
				Application.LoadLevel(w[1]);
				Frames(1);
				break;
			case "show":
				Show();
				break;
			default:
				Console.WriteLine("unknown command: " + w[0]);
				break;
		}
		return true;
	}

	/// <summary>A one-finger drag over ten frames, DY pixels in all, from the middle of the screen.</summary>
	static void Swipe(float dy)
	{
		Vector2 at = new Vector2(Screen.width / 2, Screen.height / 2);
		for (int i = 0; i <= 10; i++)
		{
			Vector2 delta = i == 0 ? Vector2.zero : new Vector2(0, dy / 10);
			at = new Vector2(at.x + delta.x, at.y + delta.y);
			Engine.SetTouches(new Touch { position = at, deltaPosition = delta, phase = i == 0 ? TouchPhase.Began : TouchPhase.Moved });
			Frames(1);
		}
	}

	/// <summary>The controls a player can tap now: active, enabled and not hidden.</summary>
	public static List<IUIObject> Controls()
	{
		var list = new List<IUIObject>();
		foreach (GameObject go in Engine.Objects)
		{
			if (!go.activeInHierarchy) continue;
			foreach (IUIObject c in go.GetComponents<MonoBehaviour>().OfType<IUIObject>())
			{
				Renderer r = go.renderer;
				if (c.controlIsEnabled && ((Behaviour)c).enabled && (r == null || r.enabled))
					list.Add(c);
			}
		}
		return list;
	}

	static void Press(string name)
	{
		List<IUIObject> found = Controls().Where(c => c.name == name || c.name == name + "(Clone)").ToList();
		if (found.Count == 0)
		{
			Console.WriteLine("no control to press: " + name);
			return;
		}
		IUIObject target = found.FirstOrDefault(c => c.gameObject.renderer != null && c.gameObject.renderer.isVisible) ?? found[0];
		Console.WriteLine("> press " + name);
		target.Tap();
		Frames(1);
	}

	public static GameObject Find(string name)
	{
		return Engine.Objects.FirstOrDefault(g => g.activeInHierarchy && (g.name == name || g.name == name + "(Clone)"));
	}

	static void Contact(string[] w)
	{
		GameObject a = w.Length > 1 ? Find(w[1]) : null, b = w.Length > 2 ? Find(w[2]) : null;
		if (a == null || b == null)
		{
			Console.WriteLine("no object: " + (a == null ? (w.Length > 1 ? w[1] : "") : w[2]));
			return;
		}
		Collider ca = a.collider, cb = b.collider;
		if (w[0] == "hit" && !(ca != null && ca.isTrigger) && !(cb != null && cb.isTrigger))
			Engine.Collide(a, b);
		else if (ca == null || cb == null)
			Console.WriteLine("no collider on " + (ca == null ? a.name : b.name));
		else
		{
			bool aIsTrigger = ca.isTrigger || !cb.isTrigger;
			string message = w[0] == "exit" ? "OnTriggerExit" : "OnTriggerEnter";
			Engine.Trigger(message, aIsTrigger ? ca : cb, aIsTrigger ? cb : ca);
		}
		Frames(1);
	}

	/// <summary>Prints the scene, the active panels, the visible texts and the controls that can be pressed.</summary>
	public static void Show()
	{
		Console.WriteLine("scene: " + Application.loadedLevelName);
		var objects = Engine.Objects.Where(g => g.activeInHierarchy).ToList();
		Console.WriteLine("panels: " + string.Join(", ", objects.Where(g => g.GetComponent<UIPanelBase>() != null).Select(g => g.name)));
		foreach (GameObject g in objects)
		{
			SpriteText t = g.GetComponent<SpriteText>();
			if (t != null && g.renderer.enabled && !string.IsNullOrEmpty(t.Text))
				Console.WriteLine("text " + g.name + ": " + t.Text.Replace("\n", " / "));
		}
		Console.WriteLine("controls: " + string.Join(", ", Controls().Select(c => c.name.Replace("(Clone)", "")).Distinct()));
	}
}
