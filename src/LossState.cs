/*
 * Shows the loss screen when the state is entered. It marks the game as paused in
 * PersistantGameData, disables in-game clicks and sound, brings in the Loose panel and waits for
 * its screen to exist before showing it.
 */
using UnityEngine;
using System.Collections;
	
public class LossState : MonoBehaviour, IState
{
	private LooseScreen looseScreen;
	
	public void OnEnter()
	{
		StartCoroutine(DisplayLooseScreen());
	}
	
	private IEnumerator DisplayLooseScreen()
	{
		UIPanelManager panelManager = Object.FindObjectOfType(typeof(UIPanelManager)) as UIPanelManager;
		if (panelManager != null)
		{			
			// we need to store ingame status so the looseScreen can work...
			PersistantGameData.Instance.SetValue(PersistantGameData.INGAME_PAUSE, "1");

			MessageService.SetInGameButtonsEnabled(false);
			MessageService.SetInGameSoundEnabled(false);
			
			panelManager.BringIn("Loose");
			
			// Polls once per frame until a LooseScreen appears under this object. Nothing at all
			// happens if the scene has no UIPanelManager.
			while (!GetComponentInChildren<LooseScreen>())
				yield return new WaitForEndOfFrame();
			
			LooseScreen loose = Object.FindObjectOfType(typeof(LooseScreen)) as LooseScreen;
			loose.ShowScreen();
		}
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
