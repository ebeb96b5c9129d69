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
		inside.Clear();
		Screen.SetResolution(960, 640, true);
		Layers.Register();
		Engine.PlayerPrefsFile = prefsFile;
		Scenes.Register();
		Application.LoadLevel("Splash");
		Frames(1);
	}

	static readonly List<Collider[]> inside = new List<Collider[]>();

	public static void Frames(int count)
	{
		for (int i = 0; i < count; i++)
		{
			inside.RemoveAll(p => p[0] == null || p[1] == null);
			foreach (Collider[] p in inside.ToArray())
				Engine.Trigger("OnTriggerStay", p[0], p[1]);
			Engine.Frame(FrameTime);
		}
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
				float dy, dx = 0;
				if (w.Length < 2 || !float.TryParse(w[1], NumberStyles.Float, CultureInfo.InvariantCulture, out dy)
					|| (w.Length > 2 && !float.TryParse(w[2], NumberStyles.Float, CultureInfo.InvariantCulture, out dx)))
				{
					Console.WriteLine("usage: swipe DY [DX]");
					break;
				}
				Swipe(dx, dy, new Vector2(Screen.width / 2, Screen.height / 2));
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

	/// <summary>A one-finger drag over ten frames, DX and DY pixels in all, from the given point (the command's: the middle of the screen).</summary>
	public static void Swipe(float dx, float dy, Vector2 at)
	{
		for (int i = 0; i <= 10; i++)
		{
			Vector2 delta = i == 0 ? Vector2.zero : new Vector2(dx / 10, dy / 10);
			at = new Vector2(at.x + delta.x, at.y + delta.y);
			Engine.SetTouches(new Touch { position = at, deltaPosition = delta, phase = i == 0 ? TouchPhase.Began : TouchPhase.Moved });
			Frames(1);
		}
		Frames(1);  // the finger lifts
	}

	/// <summary>The controls a player can tap now: active, enabled, not hidden, and on screen where several share a name.</summary>
	public static List<IUIObject> Controls()
	{
		var list = new List<IUIObject>();
		foreach (GameObject go in Engine.Objects)
		{
			if (!go.activeInHierarchy) continue;
			foreach (IUIObject c in go.GetComponents<MonoBehaviour>().OfType<IUIObject>())
			{
				Renderer r = go.renderer;
				Collider touchArea = go.collider;
				if (c.controlIsEnabled && ((Behaviour)c).enabled && (r == null || r.enabled) && (touchArea == null || touchArea.enabled))
					list.Add(c);
			}
		}
		// Where several controls share a name, only those on screen can be tapped.
		return list.Where(c => list.Count(o => o.name == c.name) == 1 || (c.gameObject.renderer != null && c.gameObject.renderer.isVisible)).ToList();
	}

	static void Press(string name)
	{
		List<IUIObject> found = Controls().Where(c => c.name == name || c.name == name + "(Clone)").ToList();
		int space = name.LastIndexOf(' '), n;
		if (found.Count == 0 && space > 0 && int.TryParse(name.Substring(space + 1), out n))
		{
			// "NAME N": the Nth control of that name, in scene order (e.g. "Level 3" in the level grid).
			List<IUIObject> same = Controls().Where(c => c.name == name.Substring(0, space)).ToList();
			if (n >= 1 && n <= same.Count) found.Add(same[n - 1]);
		}
		if (found.Count == 0)
		{
			Console.WriteLine("no control to press: " + name);
			return;
		}
		IUIObject target = found[0];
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
		// Names may have spaces ("hit Pebble 1 King 1 Body"): the first split where both names are found.
		GameObject a = null, b = null;
		for (int i = 2; i < w.Length && (a == null || b == null); i++)
		{
			a = Find(string.Join(" ", w, 1, i - 1));
			b = Find(string.Join(" ", w, i, w.Length - i));
		}
		if (a == null || b == null)
		{
			Console.WriteLine("no object: " + string.Join(" ", w.Skip(1)));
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
			Collider trigger = aIsTrigger ? ca : cb, other = aIsTrigger ? cb : ca;
			// Inside a trigger until "exit": OnTriggerStay every frame meanwhile, as the physics engine sends it.
			inside.RemoveAll(p => p[0] == trigger && p[1] == other);
			if (w[0] != "exit") inside.Add(new[] { trigger, other });
			Engine.Trigger(message, trigger, other);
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
			if (t != null && g.renderer.enabled && g.transform.lossyScale.x != 0f && !string.IsNullOrEmpty(t.Text))
				Console.WriteLine("text " + g.name + ": " + t.Text.Replace("\n", " / "));
		}
		Camera view = Camera.main;
		if (view != null)
			Console.WriteLine(string.Format(CultureInfo.InvariantCulture, "view: ({0:0.#},{1:0.#}) size {2:0}", view.transform.position.x, view.transform.position.y, view.orthographicSize));
		// What flies across the screen (launched pebbles, shards, blown-off parts), where a player would see it.
		var moving = objects.Where(g => g.rigidbody != null && !g.rigidbody.isKinematic && g.rigidbody.velocity.sqrMagnitude > 0.01f && g.renderer != null && g.renderer.isVisible).ToList();
		if (moving.Count > 0)
			Console.WriteLine("moving: " + string.Join(", ", moving.Select(g => string.Format(CultureInfo.InvariantCulture, "{0} ({1:0},{2:0})", g.name.Replace("(Clone)", ""), g.transform.position.x, g.transform.position.y))));
		Console.WriteLine("controls: " + string.Join(", ", Controls().Select(c => c.name.Replace("(Clone)", "")).Distinct()));
	}
}
