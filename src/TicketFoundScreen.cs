/*
 * Shows a ticket pickup screen that freezes the game while it is open. OnEnable stops time, mutes
 * in-game sound, disables the buttons and plays the pickup sound. After displayTime seconds of
 * real time the tap prompt appears, and a touch then returns to the InGame panel and restores
 * time, sound and buttons.
 */
using UnityEngine;

/// <summary>
/// Ticket found screen.
/// </summary>
public class TicketFoundScreen : MonoBehaviour 
{
    private bool canContinue=false;
    
    public SpriteText tapToContinue;
    private float displayTime = 1.5f;
    
    private bool changingScreen;
	
	private UIPanelManager panelManager;
	private float timeStamp;
	
	public AudioClip pickupSound;
	
	private void Awake()
	{
		this.panelManager = FindObjectOfType(typeof(UIPanelManager)) as UIPanelManager;
	}
	
	private void OnEnable()
	{
		MessageService.SetInGameSoundEnabled(false);
        MessageService.SetInGameButtonsEnabled(false);
		Time.timeScale = 0;
		
		// Real time is used because the time scale was set to 0 just above.
		timeStamp = Time.realtimeSinceStartup;
		changingScreen = false;
		canContinue = false;
		
		SoundEffectPlayer.Instance.PlayWithCooldown(0, pickupSound, SoundEffectChannels.Others);
	}
	
	/// <summary>
	/// Update this instance.
	/// </summary>
	private void Update () 
	{
		if(!changingScreen)
		{
			if(!canContinue && Time.realtimeSinceStartup > timeStamp + displayTime )
			{
				tapToContinue.renderer.enabled = true;
				canContinue=true;
			}
			
			if(canContinue && Input.touches.Length >=1)
			{
				EndState();
			}
		}
	}
	
	/// <summary>
	/// Ends the state.
	/// </summary>
	private void EndState()
	{
		// This is set first, so further touches do not call EndState again.
		changingScreen = true;
		panelManager.BringIn("InGame");
		Time.timeScale=1;
		MessageService.SetInGameSoundEnabled(true);
        MessageService.SetInGameButtonsEnabled(true);
	}

	public void DoNothing()
	{
		
	}
}
