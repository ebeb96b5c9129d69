// The start: small helpers the scene builders use to make objects, placeholder art (blank sprites with
// named animations, silent clips with a length) and EZ GUI controls, as a Unity scene file would hold them.
using System;
using UnityEngine;

public static class Build
{
	/// <summary>A new object under parent (or at the root) at the given local position.</summary>
	public static GameObject Obj(string name, GameObject parent = null, float x = 0, float y = 0, float z = 0, bool active = true)
	{
		GameObject go = new GameObject(name);
		if (parent != null) go.transform.parent = parent.transform;
		go.transform.localPosition = new Vector3(x, y, z);
		if (!active) go.SetActive(false);
		return go;
	}

	public static T Add<T>(GameObject go, Action<T> init = null) where T : Component
	{
		T c = go.GetComponent<T>() ?? go.AddComponent<T>();
		if (init != null) init(c);
		return c;
	}

	/// <summary>A silent placeholder clip.</summary>
	public static AudioClip Clip(string name, float length = 0.5f)
	{
		return new AudioClip(name, length);
	}

	public static AudioSource Audio(GameObject go, AudioClip clip = null)
	{
		return Add<AudioSource>(go, a => a.clip = clip ?? Clip(go.name + " sound"));
	}

	public static BoxCollider Box(GameObject go, float width, float height, bool trigger = false)
	{
		return Add<BoxCollider>(go, b => { b.size = new Vector3(width, height, 10f); b.isTrigger = trigger; });
	}

	/// <summary>A blank sprite with the named animations: "Name" (1 frame), "Name:frames", "Name:frames:loop".</summary>
	public static PackedSprite Sprite(GameObject go, params string[] anims)
	{
		PackedSprite sprite = Add<PackedSprite>(go);
		foreach (string a in anims)
		{
			string[] p = a.Split(':');
			sprite.animations.Add(new SpriteAnim(p[0], p.Length > 1 ? int.Parse(p[1]) : 1, 15f, p.Length > 2 && p[2] == "loop"));
		}
		return sprite;
	}

	/// <summary>A text; with a phrase key it is localized by GuiTextLocalizer.</summary>
	public static SpriteText Text(string name, GameObject parent, float x, float y, string text = "", string phraseKey = null)
	{
		GameObject go = Obj(name, parent, x, y);
		SpriteText t = Add<SpriteText>(go, s => s.Text = text);
		if (phraseKey != null) Add<GuiTextLocalizer>(go, l => l.phraseKey = phraseKey);
		return t;
	}

	/// <summary>A button of type T that invokes method on script when tapped.</summary>
	public static T Button<T>(string name, GameObject parent, float x, float y, MonoBehaviour script = null, string method = "") where T : UIButton
	{
		GameObject go = Obj(name, parent, x, y);
		return Add<T>(go, b => { b.scriptWithMethodToInvoke = script; b.methodToInvoke = method; });
	}

	public static UIBtnChangePanel PanelButton(string name, GameObject parent, float x, float y, string panel)
	{
		UIBtnChangePanel b = Button<UIBtnChangePanel>(name, parent, x, y);
		b.panel = panel;
		return b;
	}

	public static GameObject Panel(string name, GameObject manager, bool active = false)
	{
		GameObject go = Obj(name, manager, active: active);
		Add<UIPanel>(go);
		return go;
	}

	public static Camera Camera(string name, float x, float y, float z, float size, string tag = "MainCamera")
	{
		GameObject go = Obj(name, null, x, y, z);
		go.tag = tag;
		return Add<Camera>(go, c => { c.orthographic = true; c.orthographicSize = size; });
	}
}
