/*
 * Holds one level's enemy totals from its LevelSetting and the player's best progress, persisting
 * the progress in PlayerPrefs under lvl_<name>_<field> keys. UpdateLevelStats merges a finished
 * run by keeping the best value per field. Only SaveToPlayerPrefs writes stats other than the
 * unlock flag back.
 */
using System;
using UnityEngine;

[Serializable]
public class LevelVO
{
	private readonly string	_name = string.Empty;

	public LevelVO(string name)
	{
		_name = name;
		// A name like Forest_3 gives LevelId 3. Any name without exactly one underscore leaves
		// LevelId at 0, and a non-numeric second part makes int.Parse throw.
		var parts = _name.Split('_');
		if( parts.Length == 2 )
			LevelId = int.Parse(parts[1]);
	}

	public string Name { get{ return _name; }}
	public int NoeNormal { get; private set; }
	public int NoeNormalCompleted { get; private set; }
	public int NoeKings { get; private set; }
	public int NoeKingsCompleted { get; private set; }
	public int NoePrinces { get; private set; }
	public int NoePrincesCompleted { get; private set; }
	public int NumberOfEnemies { get { return NoeNormal + NoeKings + NoePrinces; }}
	public int NumberOfEnemiesCompleted { get { return NoeNormalCompleted + NoeKingsCompleted + NoePrincesCompleted; }}
	public bool IsUnlocked { get; set; }
	public int Score { get; set; }
	public int NumTickets { get; private set; }
	public int LevelId { get; private set; }
	public bool haveMedal { get; set; }

	public void SetUp( LevelSetting setting )
	{
		NoeKings = setting.NumKings;
		NoeNormal = setting.NumNormal;
		NoePrinces = setting.NumPrinces;
		NumTickets = setting.tickets.Length;
	}

	public void Reset()
	{
		IsUnlocked = false;
		haveMedal = false;
		NoeNormalCompleted = 0;
		NoeKingsCompleted = 0;
		NoePrincesCompleted = 0;
		Score = 0;
	}

	public void Unlock()
	{
		IsUnlocked = true;
		// Persists the flag immediately. Reset and SetupTempObject change only memory until
		// SaveToPlayerPrefs runs.
		PlayerPrefs.SetInt( "lvl_" + _name + "_isUnlocked", IsUnlocked ? 1 : 0 );
	}

	public void UpdateLevelStats(LevelState levelState)
	{
		// Each count and the score keep their best across runs, so the completed total can combine
		// bests from different runs.
		NoeNormalCompleted = Mathf.Max(NoeNormalCompleted, levelState.NumMonstersKilled[MonsterType.Normal]);
		NoeKingsCompleted = Mathf.Max(NoeKingsCompleted, levelState.NumMonstersKilled[MonsterType.King]);
		NoePrincesCompleted = Mathf.Max(NoePrincesCompleted, levelState.NumMonstersKilled[MonsterType.Prince]);
		Score = Mathf.Max(Score, levelState.Score);
		// A medal, once earned, is kept. It is earned when this run's total kills equal the
		// level's enemy count, for example 5 of 5.
		if(haveMedal == false)
			haveMedal = levelState.TotalNumberOfMonstersKilled == NumberOfEnemies;
	}

	public void LoadFromPlayerPrefs()
	{
		// Missing keys read as 0, so a never-saved level starts locked, with no medal and zero
		// progress.
		NoeNormalCompleted = PlayerPrefs.GetInt( "lvl_" + _name + "_noeNormalCompleted" );
		NoeKingsCompleted = PlayerPrefs.GetInt( "lvl_" + _name + "_noeKingsCompleted" );
		NoePrincesCompleted = PlayerPrefs.GetInt( "lvl_" + _name + "_noePrincesCompleted" );
		IsUnlocked = PlayerPrefs.GetInt( "lvl_" + _name + "_isUnlocked" ) == 1;
		Score = PlayerPrefs.GetInt( "lvl_" + _name + "_score" );
		haveMedal = PlayerPrefs.GetInt( "lvl_" + _name + "_haveMedal" ) == 1;
	}

	public void SaveToPlayerPrefs()
	{
		PlayerPrefs.SetInt( "lvl_" + _name + "_noeNormalCompleted", NoeNormalCompleted );
		PlayerPrefs.SetInt( "lvl_" + _name + "_noeKingsCompleted", NoeKingsCompleted );
		PlayerPrefs.SetInt( "lvl_" + _name + "_noePrincesCompleted", NoePrincesCompleted );
		PlayerPrefs.SetInt( "lvl_" + _name + "_isUnlocked", IsUnlocked ? 1 : 0 );
		PlayerPrefs.SetInt( "lvl_" + _name + "_score", Score );
		PlayerPrefs.SetInt( "lvl_" + _name + "_haveMedal", haveMedal ? 1 : 0 );
	}

	public void SetupTempObject()
	{
		NoeNormalCompleted = 0;
		NoeKingsCompleted = 0;
		NoePrincesCompleted = 0;
		IsUnlocked = true;
		Score = 0;
		haveMedal = false;
	}
}
