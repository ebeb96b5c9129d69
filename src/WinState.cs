/*
 * Level win state. On entry it scores each remaining pebble one after another, computes and saves
 * the level score up front, and unlocks the next level or world. It then opens the HUD win screen
 * after a delay sized to the longest spawn list. DelayedScore and DelayedHUD run as coroutines
 * started from OnEnter.
 */
using UnityEngine;
using System.Collections;

public class WinState : MonoBehaviour, IState
{
	public AudioClip scoreSound;

	private LevelVO nextLevel;

	MonsterHandler monsterHandler;

	public void OnEnter()
	{
		if (GameSave.Instance.SelectedLevel == null)
		{
			Debug.LogError("No SelectedLevel in GameSave");
			return;
		}
		HUD hud = FindObjectOfType(typeof(HUD)) as HUD;
		hud.ingamePauseButton(true);

		monsterHandler = (FindObjectOfType(typeof(MonsterHandler)) as MonsterHandler);


		int pebblesLeft = 0;
		int longestSpawnList = 0;
		
		foreach (SpawnPoint spawnPoint in Object.FindObjectsOfType(typeof(SpawnPoint)) as SpawnPoint[])
		{
			longestSpawnList = Mathf.Max(longestSpawnList, spawnPoint.spawns.Length);
			float scoreDelay = 0;
			// Pebbles within one spawn point score 0.7 seconds apart, and each spawn point
			// restarts at 0, so separate spawn points score in parallel.
			foreach (Pebble pebble in spawnPoint.GetOrderedList())
			{
				pebble.RemovePebbleClick();
				pebble.SetWinLevel();
				
				StartCoroutine(DelayedScore(scoreDelay, pebble));
				
				scoreDelay += 0.7f;
				pebblesLeft++;
			}
		}
		
		SoundEffectPlayer.Instance.PlayWithCooldown(0.1f, PrefabManager.Instance.pebbleSounds.happy.GetRandom(), SoundEffectChannels.PebbleCelebrate);
		SoundEffectPlayer.Instance.SetChannelAudible(SoundEffectChannels.MonsterLaugh, false);
		SoundEffectPlayer.Instance.SetChannelAudible(SoundEffectChannels.MonsterTalk, false);
		
		// The saved score already counts the pebbles that DelayedScore shows later: a score of
		// 12000 with 3 pebbles left gives 27000, or 47000 if every enemy was killed.
		monsterHandler.levelState.Score = ScoreManager.Instance.Score + pebblesLeft * (int)ScoreManager.PointType.PebbleLeft;
		// Read before SaveLevel, so the HUD can compare against the previously stored score.
		int oldScore = GameSave.Instance.SelectedLevel.Score;
		// Killing every enemy adds the MedalOfHonor value.
		bool allKilled = monsterHandler.levelState.TotalNumberOfMonstersKilled >= GameSave.Instance.SelectedLevel.NumberOfEnemies;
		if (allKilled)
			monsterHandler.levelState.Score += (int)ScoreManager.PointType.MedalOfHonor;

		// save score (incase of crash/etc)
		if (GameSave.Instance.SelectedWorld != null)
			GameSave.Instance.SaveLevel(monsterHandler.levelState);
		
		// work it out, longer delay, show hud later and give some extra time
		float delay = longestSpawnList == 0 ? 0 : longestSpawnList * 1.2f + 1.2f;
		// Example: a longest list of 3 spawns waits 3 x 1.2 + 1.2 = 4.8 seconds; the length counts
		// configured spawns, not the pebbles left.
		StartCoroutine(DelayedHUD(delay, oldScore, allKilled));

		if (GameSave.Instance.SelectedWorld != null)
		{
			nextLevel = GameSave.Instance.SelectedWorld.GetNextLevel(GameSave.Instance.SelectedLevel);
			if (nextLevel != null)
			{
				nextLevel.Unlock();
			}
			else
			{
				WorldVO nextWorld = GameSave.Instance.GetNextWorld(GameSave.Instance.SelectedWorld);
				if (nextWorld != null)
				{
					nextWorld.Unlock();
					
					LevelVO firstLevel = nextWorld.GetLevel(1);
					if (firstLevel != null)
						firstLevel.Unlock();
					
					// Reaching a new world also makes the menu open on world selection next time.
					PersistantGameData.Instance.SetValue(MenuController.InitialPanelKey, MenuController.SelectWorldPanelName);
				}
			}
		}
	}
	
	private IEnumerator DelayedScore(float delay, Pebble pebble)
	{
		yield return new WaitForSeconds(delay);
		if (scoreSound != null)
			AudioSource.PlayClipAtPoint(scoreSound, Vector3.zero);
		
		// Chain 0 means a multiplier of 1, and timeAdjust 0.7 shortens the popup.
		ScoreManager.Instance.AddScore(pebble.transform.position, ScoreManager.PointType.PebbleLeft, 0, 0.7f);
		
		pebble.completeState.SetStateFailed();
		pebble.SetComplete();
	}
	
	private IEnumerator DelayedHUD(float delay, int oldScore, bool allKilled)
	{
		yield return new WaitForSeconds(delay);
		HUD hud = (FindObjectOfType(typeof(HUD)) as HUD);
		hud.Win(monsterHandler.levelState, oldScore);
	}

	public void OnResume()
	{
	}

	public void OnUpdate()
	{
	}

	public void OnFixedUpdate()
	{
	}

	public void OnSuspend()
	{
	}

	public void OnExit()
	{
	}
}
