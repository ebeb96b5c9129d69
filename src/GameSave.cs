/*
 * Keeps the player's progress and current world and level selection as one lazily created object
 * that survives scene loads. On first access, Instance builds the world list from the parsed level
 * files and PlayerPrefs, then selects the first level of the first world. Other code changes the
 * selection through the SetCurrent methods, and LoadCurrentLevel, LoadNextLevel and SaveLevel act
 * on it. TotalScore is rebuilt by UpdateItems from each world's score plus the ticket score of
 * every fun park.
 */
using System.Collections.Generic;
using LitJson;
using System;
using P31RestKit;
using P31RestKit.MiniJSON;
using UnityEngine;

public class GameSave : MonoBehaviour
{
	/// <summary>
	/// Filled in Forest, Cave, Industry order, skipping any world missing from the settings;
	/// setting it to null makes the next LoadData rebuild it.
	/// </summary>
	private List<WorldVO> worlds;
	private List<LevelVO> levels;
	
	/// <summary>
	/// Reassigned by the file parser on every LoadData call, even when the worlds are kept.
	/// </summary>
	private List<FunParkLevelSetting> _funPaks;
	public List<FunParkLevelSetting> FunParks
	{
		get{return _funPaks;}
	}
	
	public int TotalScore = 0;
	
	private LevelVO selectedLevel;
	
	private WorldVO selectedWorld;
	private WorldVO previousWorld;
	
	/// <summary>
	/// True after SetDefaultWorldAndLevel, and false after SetCurrentWorld or
	/// SetCurrentLevel(LevelVO); the string overload of SetCurrentLevel leaves it unchanged.
	/// </summary>
	public bool usingDefault = true;
	
	private static GameSave _instance = null;
	
	public LevelVO SelectedLevel { get {return selectedLevel;} }
	public WorldVO SelectedWorld {get {return selectedWorld;}}
	public WorldVO PreviousWorld {get {return previousWorld;}}
	
	public static GameSave Instance
	{
		get
		{
			// The first access creates the object, so LoadData must run before
			// SetDefaultWorldAndLevel, which reads worlds[0].
			if(_instance == null)
			{
				GameObject inst = new GameObject("GAME_SAVE");
				_instance = inst.AddComponent<GameSave>();
				_instance.LoadData();
				_instance.SetDefaultWorldAndLevel();
				DontDestroyOnLoad(inst);
			}
			
			return _instance;
		}
	}
	
	/// <summary>
	/// Clears all unlocks and saves that cleared state, locks tickets 1 to 9, then rebuilds from
	/// PlayerPrefs so the in-memory state matches what was saved.
	/// </summary>
	public void Reset()
	{
		foreach(WorldVO w in worlds)
		{
			w.IsUnlocked = false;
			w.ResetAllLevels();
			w.UpdateScores();
			w.SaveToPlayerPrefs();
		}
		TicketVO.LockTicket(1);
		TicketVO.LockTicket(2);
		TicketVO.LockTicket(3);
		TicketVO.LockTicket(4);
		TicketVO.LockTicket(5);
		TicketVO.LockTicket(6);
		TicketVO.LockTicket(7);
		TicketVO.LockTicket(8);
		TicketVO.LockTicket(9);
		
		// Without this, LoadData would skip the rebuild and keep the old world objects.
		worlds = null;
		
		_instance.LoadData();
		_instance.SetDefaultWorldAndLevel();
	}
	
	public void SaveData()
	{
		foreach(WorldVO w in worlds)
		{
			w.SaveToPlayerPrefs();
		}
	}
	
	private void LoadData()
	{
		Dictionary<string, List<LevelSetting>> settings = null;
		LevelFileParser.GetFileSettings(out settings, out _funPaks);
		
		if(worlds == null)
		{
			worlds = new List<WorldVO>();
			
			if(settings.ContainsKey(WorldName.Forest.ToString())){
				worlds.Add(new WorldVO(WorldName.Forest, settings[WorldName.Forest.ToString()]));
			}
			
			if(settings.ContainsKey(WorldName.Cave.ToString())){
				worlds.Add(new WorldVO(WorldName.Cave, settings[WorldName.Cave.ToString()]));
			}
			
			if(settings.ContainsKey(WorldName.Industry.ToString())){
				worlds.Add(new WorldVO(WorldName.Industry, settings[WorldName.Industry.ToString()]));
			}
			
			// CreateLevels runs before LoadFromPlayerPrefs so the saved progress has level objects
			// to load into.
			foreach(WorldVO w in worlds)
			{
				w.CreateLevels();
				w.LoadFromPlayerPrefs();
				if(Settings.ForceUnlockLevels)
				{
					w.IsUnlocked = true;
					w.Levels[0].IsUnlocked = true;
					w.UnlockAllLevels();
				}
			}
			
			//Unlock the first level first of all
			worlds[0].IsUnlocked = true;
			// Indexes worlds[0], so at least one of the three worlds must be present in the
			// settings.
			worlds[0].Levels[0].IsUnlocked = true;
			
			if(Settings.ForceUnlockLevels)
			{
				TicketVO.UnlockTicket(1);
				TicketVO.UnlockTicket(2);
				TicketVO.UnlockTicket(3);
				TicketVO.UnlockTicket(4);
				TicketVO.UnlockTicket(5);
				TicketVO.UnlockTicket(6);
				TicketVO.UnlockTicket(7);
				TicketVO.UnlockTicket(8);
				TicketVO.UnlockTicket(9);
			}
		}
		// Runs on every load, so TotalScore matches the newly loaded worlds and fun parks.
		UpdateItems();
	}
	
	public void UnlockAllLevels()
	{
		foreach(WorldVO w in worlds)
		{
			w.IsUnlocked =  true;
			w.UnlockAllLevels();
		}
		TicketVO.UnlockTicket(1);
		TicketVO.UnlockTicket(2);
		TicketVO.UnlockTicket(3);
		TicketVO.UnlockTicket(4);
		TicketVO.UnlockTicket(5);
		TicketVO.UnlockTicket(6);
		TicketVO.UnlockTicket(7);
		TicketVO.UnlockTicket(8);
		TicketVO.UnlockTicket(9);
		
		SaveData();
	}
	
	public void SetDefaultWorldAndLevel()
	{
		usingDefault = true;
		selectedWorld = worlds[0];
		selectedLevel = worlds[0].Levels[0];
	}
	
	/// <summary>
	/// For example, world scores of 300 and 200 and fun park ticket scores of 40 and 10 give a
	/// TotalScore of 550. Each world's score is refreshed before it is added.
	/// </summary>
	public void UpdateItems()
	{
		TotalScore = 0;
		foreach(WorldVO w in worlds)
		{
			w.UpdateScores();
			TotalScore += w.Score;
		}
		
		foreach(FunParkLevelSetting funPark in _funPaks)
		{
			TotalScore += TicketVO.Score(funPark.numericId);
		}
	}
	
	/// <summary>
	/// previousWorld is only replaced when a world was already selected.
	/// </summary>
	public void SetCurrentWorld(WorldVO world)
	{
		usingDefault = false;
		if(selectedWorld != null)
			previousWorld = selectedWorld;
		selectedWorld = world;
		Debug.Log (previousWorld.Name + " -> " + selectedWorld.Name);
	}
	
	public void SetCurrentLevel(LevelVO level)
	{ 
		usingDefault = false;
		selectedLevel = level;
	}
	
	// This method is used by Level editor when playing a singel level:
	public LevelVO CurrentLevel
	{
		get
		{
			return selectedLevel;
		}
	}
	
	// This method is used by Level editor when playing a singel level:
	public WorldVO CurrentWorld
	{
		get
		{
			return SelectedWorld;
		}
	}
	
	/// <summary>
	/// Returns false when the selected level is the last one in its world.
	/// </summary>
	public bool NextLevelUnlocked
	{
		get
		{
			LevelVO nextLevel = selectedWorld.GetNextLevel(selectedLevel);
			if(nextLevel != null)
			{
				return nextLevel.IsUnlocked;
			}
			return false;
		}
	}
	
	/// <summary>
	/// Expects a name with exactly one underscore. For example, "Forest_3" splits into "Forest" and
	/// "3"; the world whose Name is "Forest" is looked up, then the level is found by the full
	/// name. A name like "Forest_3_b" has three parts and throws.
	/// </summary>
	public void SetCurrentLevel(string lvlName)
	{
		string[] split = lvlName.Split("_"[0]);
		if(split.Length == 2)
		{
			selectedWorld = GetWorld(split[0]);
			
			if(SelectedWorld == null)
			{
				throw new UnityException("Cant find world for current lvl with name: " + lvlName + ". World should be named: " + split[0]);
			}
			
			selectedLevel = selectedWorld.GetLevel(lvlName);
			
			if(selectedLevel == null)
			{
				throw new UnityException("Cant find lvl id in current world. World: "+split[0]+ " Lvl id: " + split[1]);
			}
		}
		else
		{
			throw new UnityException("Cant parse lvl name in correct format. Scene name: " + lvlName);
		}
	}
	
	/// <summary>
	/// Linear search by Name; returns null when no world matches.
	/// </summary>
	public WorldVO GetWorld(string id)
	{
		for(int i = 0; i < worlds.Count; i++)
		{
			if(worlds[i].Name == id)
				return worlds[i];
		}
		return null;
	}
	
	public List<LevelVO> GetLevelsForSelectedWorld()
	{
		return selectedWorld.Levels;
	}
	
	/// <summary>
	/// A null selectedLevel means nothing is saved. Otherwise the order is: update the level's
	/// stats, rebuild totals, write the level to PlayerPrefs, send the world score, then log the
	/// win event.
	/// </summary>
	public void SaveLevel(LevelState levelState)
	{
		if(selectedLevel == null)
		{
			Debug.Log("Don't save level editor play");
			return;
		}
		
		selectedLevel.UpdateLevelStats(levelState);
		UpdateItems();
		CurrentLevel.SaveToPlayerPrefs();
		
		GameAPI.Instance.SaveWorldScore(selectedWorld.WorldName.ToString(),selectedWorld.Score);
		
		
		string page = "Play/" + Application.loadedLevelName;
		string category = "ingame";
	    string action = "win";
		string label = Application.loadedLevelName;
		int score = levelState.Score;
		
		GoogleAnalyticsPebbleUniverse.LogEvent(page, category, action, label, score);
	}
	
	/// <summary>
	/// Builds the scene name as world Name, underscore, LevelId, which is the format
	/// SetCurrentLevel(string) parses.
	/// </summary>
	public void LoadCurrentLevel()
	{
		if(selectedLevel != null )
		{
			string sceneToLoad = selectedWorld.Name + "_" + selectedLevel.LevelId;
			Debug.Log("Load Level: " + sceneToLoad);
			Application.LoadLevel(sceneToLoad);
		}
		else
		{
			Debug.Log("Editor single level reload");
			Application.LoadLevel(SceneHelper.GetCorrectScene("MainMenu"));
		}
	}
	
	/// <summary>
	/// Returns the world after current. It returns current itself when current is the last world or
	/// is not in the list.
	/// </summary>
	public WorldVO GetNextWorld(WorldVO current)
	{
		bool useNextLevel = false;
		foreach(WorldVO w in worlds)
		{
			if(useNextLevel) return w;
			
			if(w == current)
			{
				useNextLevel = true;
			}
		}
		return current;
	}
	
	/// <summary>
	/// At the end of a world, this moves to the next world with no level selected, so
	/// LoadCurrentLevel then loads the main menu. In the last world, GetNextWorld returns the same
	/// world, which leads to the same menu path.
	/// </summary>
	public void LoadNextLevel()
	{
		LevelVO next = selectedWorld.GetNextLevel(selectedLevel);
		if(next == null)
		{
			selectedWorld = GetNextWorld(selectedWorld);
			Debug.Log("No more levels in this world, next world is " + selectedWorld.WorldName);
			selectedLevel = null;
		}
		else
			SetCurrentLevel(next);
	}
}
