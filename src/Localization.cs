using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The phrases of the current language. The language lives in PlayerPrefs "DEFAULT_LANGUAGE", so
/// it survives restarts ("en" until one is stored); once a stored one is read, or one is set, it
/// is kept, so wiping PlayerPrefs does not change it. A table is the text asset
/// Localization/&lt;language&gt; with one KEY=phrase per line; "\n" in a phrase is a line break.
/// </summary>
public static class Localization
{
	private const string LanguageKey = "DEFAULT_LANGUAGE";
	private static Dictionary<string, string> phrases = new Dictionary<string, string>();
	private static string language;

	public static bool isReady = false;
	public static event VoidDelegate OnLocalized;

	public static string CurrentLanguage
	{
		get
		{
			if (language == null && PlayerPrefs.GetString(LanguageKey).Length > 0)
			{
				language = PlayerPrefs.GetString(LanguageKey);
			}
			return language != null ? language : "en";
		}
		set
		{
			language = value;
			PlayerPrefs.SetString(LanguageKey, value);
		}
	}

	/// <summary>
	/// Reads the language's table, then sets isReady before OnLocalized runs, so its handlers can
	/// ask for phrases.
	/// </summary>
	public static void LoadLanguage(string language)
	{
		TextAsset table = Resources.Load("Localization/" + language) as TextAsset;
		phrases.Clear();
		foreach (string line in table.text.Split('\n'))
		{
			int split = line.IndexOf('=');
			if (split > 0)
			{
				phrases[line.Substring(0, split)] = line.Substring(split + 1).TrimEnd('\r').Replace("\\n", "\n");
			}
		}

		isReady = true;
		if (OnLocalized != null)
		{
			OnLocalized();
		}
	}

	/// <summary>
	/// A key with no phrase comes back as it is.
	/// </summary>
	public static string GetLocalizedPhrase(string key)
	{
		string phrase;
		return phrases.TryGetValue(key, out phrase) ? phrase : key;
	}
}
