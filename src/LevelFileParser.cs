/*
 * Reads the settings text resource and splits its level entries into fun park settings and
 * ordinary settings grouped by world name. Each entry starts with a START_LEVEL line and a type
 * line, and the setting's own Parse reads the rest of the entry, so it must leave the reader just
 * before the next tag.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Level file parser.
/// </summary>
public static class LevelFileParser
{
	public static void GetFileSettings(out Dictionary<string, List<LevelSetting>> settings, out List<FunParkLevelSetting> funParkSettings)
	{
		settings = new Dictionary<string, List<LevelSetting>>();
		funParkSettings = new List<FunParkLevelSetting>();
		
		TextAsset textAsset = Resources.Load("Settings/settings") as TextAsset;
		using(System.IO.MemoryStream stream = new System.IO.MemoryStream(textAsset.bytes))
		{
			using(System.IO.StreamReader reader = new System.IO.StreamReader(stream) )
			{
				string tag;
				// Reading stops at the first line that is not START_LEVEL, including the null
				// returned at end of file.
				while( (tag = reader.ReadLine()) =="START_LEVEL")
				{
					string type = reader.ReadLine();
					if(type.ToLower().Contains("funpark"))
					{
						FunParkLevelSetting setting = new FunParkLevelSetting();
						setting.Parse( reader );
						funParkSettings.Add( setting );
					} else {
						LevelSetting setting = new LevelSetting();
					
						setting.Parse(reader);

						if(!settings.ContainsKey(setting.WorldName)) {
							settings[setting.WorldName] = new List<LevelSetting>();
						}
					
						settings[ setting.WorldName ].Add( setting );
					}
					
				}
			}
		}
		
		foreach( List<LevelSetting> list in settings.Values )
		{
			// Each world's list is ordered by numericId only after every entry has been read.
			list.Sort( new LevelSettingSorter() );	
		}
		
	}
	
}
