/*
 * Shows a popup that pauses the game until the player taps. It destroys itself at once when
 * CURRENT_LEVEL already holds the loaded scene name. Otherwise it shows its sprites, waits for the
 * panel manager to have a current panel, dismisses that panel and sets the pause flag. A touch
 * more than one second later starts EndState, which brings the saved panel back, waits 0.2 s,
 * clears the pause flag, turns the buttons back on and destroys the popup.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// New pebble popup.
/// </summary>
public class NewPebblePopup : MonoBehaviour
{
	public static bool showNewPebblePopup = true;
	private bool activated = false;
	private float timeStamp;
	
	private SimpleSprite sprite;
	private PackedSprite background;
	private UIPanelBase panel;
	
	private void Awake()
	{
		sprite = GetComponentInChildren<SimpleSprite>();
		background = GetComponentInChildren<PackedSprite>();
		
		if ( PersistantGameData.Instance.IsValueSet("CURRENT_LEVEL" , Application.loadedLevelName ) )
		{
			Destroy(gameObject);
		}
	}
	
	private void Start()
	{
		timeStamp = Time.realtimeSinceStartup;
		StartCoroutine(WaitToActivate());
		
		if(sprite != null)
		{
			sprite.Hide(false);
		}
		
		if(background != null)
		{
			background.Hide(false);
		}
		
		SpriteText[] texts = GetComponentsInChildren<SpriteText>();
		
		foreach(SpriteText text in texts)
		{
			text.Hide(false);
		}
	}
	
	private IEnumerator WaitToActivate()
	{
		// Checks once per frame, since the panel manager or its current panel may not exist yet
		// when Start runs.
		while(UIPanelManager.instance == null || UIPanelManager.instance.CurrentPanel == null) 
			yield return null;
		
		ActivateImages();
	}
	
	private void ActivateImages()
	{
		panel = UIPanelManager.instance.CurrentPanel;
		UIPanelManager.instance.Dismiss();
		
		timeStamp = Time.realtimeSinceStartup;
		
		activated = true;
		
		MessageService.SetInGameButtonsEnabled(false);
		PersistantGameData.Instance.SetValue(PersistantGameData.INGAME_PAUSE, "1");
	}
	
	private void Update()
	{
		// Real time keeps the one-second guard working even while the time scale is zero.
		if(activated && Time.realtimeSinceStartup > timeStamp + 1 && Input.touches.Length >= 1)
		{
			StartCoroutine(EndState());
		}
	}
	
	private IEnumerator EndState()
	{
		// This flag is cleared first, so Update does not start EndState again while the coroutine
		// waits.
		activated = false;
		
		UIPanelManager.instance.BringIn(panel);
		
		yield return new WaitForSeconds(.2f);
		
		PersistantGameData.Instance.SetValue(PersistantGameData.INGAME_PAUSE, "0");
		
		MessageService.SetInGameButtonsEnabled(true);
		
		Destroy(gameObject);
	}
}
