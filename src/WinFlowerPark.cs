/*
 * Fun-park win state. On entry it plays a celebration and puts every level pebble in its win pose.
 * It then records the run against the ticket named in the level and shows the HUD's fun-park win
 * with the run score and the ticket's earlier score.
 */
using UnityEngine;
using System.Collections.Generic;

public class WinFlowerPark : MonoBehaviour, IState
{
	private HUD hud;

	private void Awake()
	{
	}

	public void OnEnter()
	{
		hud = FindObjectOfType(typeof(HUD)) as HUD;
		SoundEffectPlayer.Instance.PlayWithCooldown(0.1f, PrefabManager.Instance.pebbleSounds.happy.GetRandom(), SoundEffectChannels.PebbleCelebrate);
		
		Level level = FindObjectOfType(typeof(Level)) as Level;
		List<Pebble> pebbles = level.pebbles;
		foreach (Pebble pebble in pebbles)
		{
			pebble.SetWinLevel();
		}
		
		int ticketScore = 0;
		
        // The level name must have a second underscore-separated part holding an integer; for
        // example, a name ending in _3 gives ticket 3. Otherwise indexing or int.Parse throws.
        string[] parts = Application.loadedLevelName.Split('_');
		if(parts[1] != null)
		{
			int ticketId = int.Parse(parts[1]);
			// Read before UpdateScore, so the HUD receives the value stored before this run's
			// update.
			ticketScore = TicketVO.Score(ticketId);
			
			FlowerManager manager = FindObjectOfType(typeof(FlowerManager)) as FlowerManager;
			TicketVO.UpdateScore(ticketId, ScoreManager.Instance.Score, manager.numPickedUp, manager.numSpecialPickedUp);
			GameAPI.Instance.SaveWorldScore("Funpark", TicketVO.ScoreTotal());
			
			GoogleAnalyticsPebbleUniverse.LogEvent("Play/" + Application.loadedLevelName,"ingame", "win",Application.loadedLevelName,ScoreManager.Instance.Score);
		}
		
		hud.FlowerparkWin(ScoreManager.Instance.Score, ticketScore);
		
	}
	
	private void ShowHUD()
	{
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
