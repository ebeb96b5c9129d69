/*
 * In-memory string key-value store. It survives scene loads because it lives on a
 * DontDestroyOnLoad object created on first access; nothing is written to disk here.
 */
using UnityEngine;
using System.Collections.Generic;

public class PersistantGameData : MonoBehaviour
{
	public const string INGAME_PAUSE = "INGAME_PAUSE";
	
	private static PersistantGameData _instance = null;

	public static PersistantGameData Instance
	{
		get
		{
			if (_instance == null)
			{
				GameObject go = new GameObject(@"PERSISTANT_GAME_DATA");
				_instance = go.AddComponent<PersistantGameData>();

				DontDestroyOnLoad(go);
			}

			return _instance;
		}
	}
	
	private Dictionary<string, string> storedValues = new Dictionary<string, string>();
	
	public bool IsValueSet(string key, string val)
	{
		// True only when the key exists and its value equals val exactly.
		if (storedValues.ContainsKey(key))
			if (storedValues[key] == val)
				return true;
			else
				return false;		
		return false;
	}
	
	public void SetValue(string key, string val)
	{
		storedValues[key] = val;
	}
	
	public bool GetValue(string key, out string val)
	{
		if (storedValues.ContainsKey(key))
		{
			val = storedValues[key];
			return true;
		}
		
		// A missing key yields an empty string and false, while SetValue simply overwrites.
		val = string.Empty;
		return false;
	}
	
	public void RemoveValue(string key)
	{
		if (storedValues.ContainsKey(key))
			storedValues.Remove(key);
	}
	
}
