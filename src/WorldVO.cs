/*
 * Groups a world's LevelVOs, built from its LevelSettings, and caches totals summed over them.
 * CreateLevels builds, loads and sets up each level, then calls UpdateScores. After any later
 * change to the levels, UpdateScores must run again before the world totals reflect it. The world
 * stores only its unlock flag under a world_<name> key; level stats go through each LevelVO.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

[Serializable]
public class WorldVO
{
	public List< LevelVO >	Levels = new List< LevelVO >();
	private readonly WorldName _name;
	private readonly List<LevelSetting> _settings;

	public WorldVO(WorldName name, List<LevelSetting> settings)
	{
		_name = name;
		_settings = settings;
	}

	public string Name { get{ return _name.ToString(); }}
	public WorldName WorldName { get{ return _name; }}
	public int NumOfLevels { get { return Levels.Count; }}
	public int NumOfUnlockedLevels
	{
		get
		{
			var num = 0;
			foreach( var level in Levels )
				num += level.IsUnlocked ? 1 : 0;
			return num;
		}
	}
	public bool IsUnlocked { get; set; }
	public int Score { get; set; }
	public int Medals { get; set; }
	public int NumberOfEnemies { get; set; }
	public int NumberOfEnemiesCompleted { get; set; }
	public int NumTickets { get; private set; }
	public int WorldId
	{
		get
		{
			switch(_name)
			{
				case WorldName.Forest:
					return 1;
				case WorldName.Cave:
					return 2;
				case WorldName.Industry:
					return 3;
			}
			// Any other WorldName yields -1.
			return -1;
		}
	}

	public void CreateLevels()
	{
		foreach( var setting in _settings )
		{
			// Load and SetUp set different properties, so their order doesn't matter. Levels isn't
			// cleared, so a second call appends duplicate levels.
			var level = new LevelVO(_name + "_" + setting.Id);
			level.LoadFromPlayerPrefs();
			level.SetUp( setting );
			Levels.Add(level);
		}
		UpdateScores();
	}

	public void UnlockAllLevels()
	{
		// Changes memory only; SaveToPlayerPrefs persists it.
		foreach( var level in Levels )
			level.IsUnlocked = true;
	}
	
	public void ResetAllLevels()
	{
		foreach( var level in Levels )
			level.Reset();
	}

	public LevelVO GetLevel( string id )
	{
		foreach( var level in Levels )
			if( level.Name == id )
				return level;
		return null;
	}

	public LevelVO GetLevel( int id )
	{
		foreach( var level in Levels )
			if( level.LevelId == id )
				return level;
		return null;
	}

	public LevelVO GetNextLevel( LevelVO level )
	{
		// Compares by reference and returns the level after the given one, or null when it is last
		// or not in Levels.
		bool getNext = false;
		foreach( var current in Levels )
		{
			if( getNext )
				return current;
			if( level == current )
				getNext = true;
		}
		return null;
	}

	public void UpdateScores()
	{
		NumberOfEnemiesCompleted = 0;
		NumberOfEnemies = 0;
		Score = 0;
		NumTickets = 0;
		Medals = 0;

		foreach( var level in Levels )
		{
			NumberOfEnemies += level.NumberOfEnemies;
			NumberOfEnemiesCompleted += level.NumberOfEnemiesCompleted;
			// Adds one per level unless that level's NumTickets is -1.
			NumTickets += level.NumTickets == -1 ? 0 : 1;
			Score += level.Score;
			Medals += level.haveMedal ? 1 : 0;
		}
	}

	public void LoadFromPlayerPrefs()
	{
		IsUnlocked = PlayerPrefs.GetInt( "world_" + _name + "_isUnlocked" ) == 1;
	}

	public void SaveToPlayerPrefs()
	{
		PlayerPrefs.SetInt( "world_" + _name + "_isUnlocked", IsUnlocked ? 1 : 0 );
		foreach( var level in Levels )
			level.SaveToPlayerPrefs();
	}

	public void Unlock()
	{
		IsUnlocked = true;
		PlayerPrefs.SetInt( "world_" + _name + "_isUnlocked", IsUnlocked ? 1 : 0 );
	}
}
