/*
 * Runs the lose screen for normal levels: it sets the background color, mutes in-game sound and
 * buttons, logs the loss, plays a laugh, and then plays the lose image animation. It also picks
 * which button layout to show from the app type, the store purchase state and whether the next
 * level is unlocked. While the screen is enabled, that choice is refreshed whenever the store
 * reports a change.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using pumpkin;

public class LooseScreen : MonoBehaviour
{
	public List<AudioClip> monsterLaugh;
	
	public UnityEngine.Animation looseImage;
	
	public EZScreenPlacement levelText;
    public UIBtnChangePanel ticket;
    public GameObject       UnlockedButtonLayout;
    public GameObject       LockedButtonLayout;
    public GameObject       BuyUnlock;

	//Components
	private HUD hud;
	private MonsterHandler monsterHandler;
	private Level level;
	
	
	void Awake () 
	{
		hud = (HUD) FindObjectOfType(typeof(HUD));
		level = (Level) FindObjectOfType(typeof(Level));
		
		monsterHandler = (MonsterHandler)FindObjectOfType(typeof(MonsterHandler));
	}
	
	/// <summary>
	/// Hides both layouts first, so that neither shows until StoreViewUpdate picks one. Fun park
	/// levels, or scenes without a MonsterHandler, get no display.
	/// </summary>
	public void ShowScreen()
	{
        UnlockedButtonLayout.SetActive(false);
        LockedButtonLayout.SetActive(false);
		hud.ingamePauseButton(false);
		//Show looser animation or image
		
		if(level.type == LevelType.Normal && monsterHandler != null)
		{
			StartCoroutine(Display(monsterHandler.levelState));
		}
	}
	
	IEnumerator Display(LevelState levelState)
	{
		BackgroundColorChanger.ChangeColor(BackgroundColorChanger.InGameLooseColor);
		MessageService.SetInGameSoundEnabled(false);
		MessageService.SetInGameButtonsEnabled(false);
		if(ticket != null)
		{
			ticket.Hide(!levelState.gotTicket);
		}
		StoreViewUpdate();
        // Subscribes after the first update, so a purchase made while the screen is open changes
        // the buttons; OnDisable removes this handler.
        GameBuyAPI.storeUnlockUpdateEvent += StoreViewUpdate;
		levelText.PositionOnScreen();
	    
	    string page = "Play/" + Application.loadedLevelName;
		string category = "ingame";
	    string action = "loose";
		string label = Application.loadedLevelName;
		int score = levelState.Score;

		GoogleAnalyticsPebbleUniverse.LogEvent(page,category,action,label,score);   
		
		//play monster laugh 
		MusicPlayer.Instance.FadeInMusic(monsterLaugh.GetRandom(),0.0f,false);
		
		// The one second wait lets the laugh start before the lose image animation plays.
		yield return new WaitForSeconds(1.0f);
		
		//play looser image animation
		looseImage.Play();
		
		
	}
    void OnDisable()
    {
        GameBuyAPI.storeUnlockUpdateEvent -= StoreViewUpdate;
    }
    /// <summary>
    /// In free builds, the buy button is removed and the layout follows NextLevelUnlocked. In paid
    /// builds, a completed unlock purchase shows the unlocked layout. Otherwise, while store
    /// progress is active, the buy button is half transparent and both layouts stay hidden.
    /// </summary>
    void StoreViewUpdate()
    {
        if (UnlockedButtonLayout == null || LockedButtonLayout == null)
            return;
        //FREE
        if (PublishVersion.appType == PublishVersion.VERSION.FREE)
        {
            if (BuyUnlock)
            {
                Destroy(BuyUnlock);
            }
            // With no current level, the layouts keep their previous state, which is both hidden
            // after ShowScreen.
            if (GameSave.Instance.CurrentLevel != null)
            {
                if (GameSave.Instance.NextLevelUnlocked)
                {
                    UnlockedButtonLayout.SetActive(true);
                    LockedButtonLayout.SetActive(false);
                }
                else
                {
                    UnlockedButtonLayout.SetActive(false);
                    LockedButtonLayout.SetActive(true);
                }
            }
        }
        else
        {//PAY OR FEATURE
            if (GameBuyAPI.Instance.isStoreUnlockLevelsBought)
            {
                if (BuyUnlock)
                {
                    Destroy(BuyUnlock);
                }
                UnlockedButtonLayout.SetActive(true);
                LockedButtonLayout.SetActive(false);
            }
            else
            {
                // Once BuyUnlock has been destroyed, later calls without a purchase leave the
                // layouts unchanged.
                if (BuyUnlock)
                {
                    Color c = new Color(1, 1, 1, 1);
                    if (GameBuyAPI.Instance.isStoreProgressActivated)
                    {
                        c.a = 0.5f;
                    }
                    BuyUnlock.GetComponent<UIButton>().SetColor(c);
                    if (GameBuyAPI.Instance.isStoreProgressActivated)
                    {
						UnlockedButtonLayout.SetActive(false);
                        LockedButtonLayout.SetActive(false);
                    }
                    else
                    {
                        
                        if (GameSave.Instance.CurrentLevel != null)
                        {
                            if (GameSave.Instance.NextLevelUnlocked)
                            {
                                UnlockedButtonLayout.SetActive(true);
                                LockedButtonLayout.SetActive(false);
                            }
                            else
                            {
                                UnlockedButtonLayout.SetActive(false);
                                LockedButtonLayout.SetActive(true);
                            }
                        }
                    }
                }
            }
        }
    }
	
}
