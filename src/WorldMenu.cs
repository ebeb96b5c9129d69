/*
 * Runs the world-selection menu: Awake trims the scroll list's prefabs for the current edition,
 * and build wires each item's buttons, fills world data and scrolls to the saved world. Building
 * waits for localization and for the list to have items; store-unlock events keep the unlock
 * button current until OnDestroy. Taps on unlocked worlds open level select.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

public class WorldMenu : MonoBehaviour, IPageable
{
	public MenuController menu;
	public PageSelector list;
	public SpriteText scoreText;
	public AudioSource onClickSound;
	public UIButton flowerParkButton;
	WorldMenuItem snappedItem;
	public GameObject storeUnlockLevels;
	public UIPanelManager uiPanelManager; 
	
	void Awake()
	{
		list = GetComponentInChildren<PageSelector>();
		GameSave.Instance.UpdateItems();
		
		// The free edition keeps prefab indices 0-3 and drops 4 and 5; in both editions indices
		// past 5 are skipped and slots left unfilled stay null.
		if (PublishVersion.appType == PublishVersion.VERSION.FREE)
		{
			PrefabListItem[] items = new PrefabListItem[4];
			int j= 0;
			for (int i = 0; i < list.scrollList.prefabItems.Length; i++)
			{
				switch(i)
				{
				case 0:
				case 1:
				case 2:
					items[j] = list.scrollList.prefabItems[i];
					j++;
					break;
				case 3:
					items[j] = list.scrollList.prefabItems[i];
					j++;
					break;
				case 4:
				case 5:
					break;
				}

			}
			list.scrollList.prefabItems = items;
		}
		else if (PublishVersion.appType == PublishVersion.VERSION.GAME)
		{
			// The full game keeps indices 0, 1, 2, 4 and 5, dropping 3, so its last slot holds the
			// sixth prefab.
			PrefabListItem[] items = new PrefabListItem[5];
			int j= 0;
			for (int i = 0; i < list.scrollList.prefabItems.Length; i++)
			{
				switch(i)
				{
				case 0:
				case 1:
				case 2:
					items[j] = list.scrollList.prefabItems[i];
					j++;
					break;
				case 3:
					break;
				case 4:
				case 5:
					items[j] = list.scrollList.prefabItems[i];
					j++;
					break;
				}
			}
			list.scrollList.prefabItems = items;
		}
		
	}
	
	void Start ()
	{
		// build starts once either way: now if localization is ready, else from OnLocalized, which
		// unsubscribes itself first.
		if (Localization.isReady)
		{
			StartCoroutine(build());
		}
		else
		{
			Localization.OnLocalized += OnLocalized;
		}
		
		list.SetupControl(0, this);
		StoreViewUpdate();
		// Applied now for the current store state, then again on every store-unlock event.
		GameBuyAPI.storeUnlockUpdateEvent += StoreViewUpdate;
	}
	
	void OnEnable()
	{
		UpdateGUI();
	}
	
	/// <summary>
	/// Unhooks the static events; the localization one covers the case where localization was never
	/// ready while this menu existed.
	/// </summary>
	void OnDestroy()
	{
		Localization.OnLocalized -= OnLocalized;
		GameBuyAPI.storeUnlockUpdateEvent -= StoreViewUpdate;
	}
	
	void OnLocalized()
	{
		Localization.OnLocalized -= OnLocalized;
		
		StartCoroutine(build());
	}
	
	void StoreViewUpdate() 
	{
		// Once destroyed, the Unity null check on storeUnlockLevels fails, so later events skip
		// both branches.
		if (storeUnlockLevels && GameBuyAPI.Instance.isStoreUnlockLevelsBought)
		{
			Destroy(storeUnlockLevels);
		}
		else if (storeUnlockLevels)
		{
			// Not bought: full opacity, or half alpha while store progress is active.
			Color temp = new Color(1.0f, 1.0f, 1.0f, 1.0f);
			if (GameBuyAPI.Instance.isStoreProgressActivated)
			{
				temp.a = 0.5f;	
			}
			
			storeUnlockLevels.GetComponent<UIButton>().SetColor(temp);
		}
	}

	/// <summary>
	/// Also runs from OnEnable before build has set any world data; items without a world keep
	/// their texts.
	/// </summary>
	void UpdateGUI()
	{
		scoreText.Text = Localization.GetLocalizedPhrase("SCORE_TOTAL") + " " + ValueFormatter.formatScore(GameSave.Instance.TotalScore);

		for (int i = 0; i < list.Items.Count; ++i)
		{
			IUIListObject item = list.Items[i];
			
			WorldMenuItem temp = item.gameObject.GetComponent<WorldMenuItem>();
			
			if (temp == null)
			{
				continue;
			}
			
			temp.UpdateGUI();
		}
	}
	
	IEnumerator build ()
	{
		UIPanel panel = gameObject.GetComponent<UIPanel>();


		// Items can still be empty when this starts, so it polls each frame before wiring
		// anything.
		while (list.Items.Count == 0)
		{
			yield return null;
		}

		for (int i = 0; i < list.Items.Count; ++i)
		{
			IUIListObject item = list.Items[i];

			// Buttons are matched by exact name: both donate buttons call BuyGameDonate and btnBuy
			// calls BuyFullGame, resolved by method name on this component.
			if(item.gameObject.name.Contains("Buy"))
			{
				UIButton[] bList = item.gameObject.GetComponentsInChildren<UIButton>();
				foreach(UIButton b in bList)
				{
					if(b.name == "btnBuyDonateAndroid" || b.name =="btnBuyDonateIos")
					{
						b.scriptWithMethodToInvoke = this;
						b.methodToInvoke = "BuyGameDonate";
					}
					else if (b.name == "btnBuy")
					{
						b.scriptWithMethodToInvoke = this;
						b.methodToInvoke = "BuyFullGame";
					}
				}
			}

			// A flower item's first child button opens the flower park; every other item needs a
			// UIListItem, which gets tap handling through OnInput.
			if (item.gameObject.name.Contains("Flower"))
			{
				UIButton b = item.gameObject.GetComponentInChildren<UIButton>();
				
				b.scriptWithMethodToInvoke = this;
				b.methodToInvoke = "GoToFlowerPark";
			}
			else
			{
				UIListItem listItem = item.gameObject.GetComponent<UIListItem>();
				
				listItem.AddInputDelegate(OnInput);
			}

			UIListButton button = item.gameObject.GetComponent<UIListButton>();

			if (button == null)
			{
				continue;
			}

			button.AddInputDelegate(OnInput);
			button.soundOnClick = onClickSound;

			WorldMenuItem itemData = item.gameObject.GetComponent<WorldMenuItem>();

			if (itemData == null)
			{
				continue;
			}

			// Worlds are assigned by list position, not item name: 0-3 get Forest, Cave, Industry
			// and Funpark; later positions get none.
			switch (i)
			{
			    case 0: 
			        itemData.SetData(GameSave.Instance.GetWorld(WorldName.Forest.ToString()), panel); 
                    break;
			    case 1:
			        itemData.SetData(GameSave.Instance.GetWorld(WorldName.Cave.ToString()), panel);
			        break;
			    case 2:
			        itemData.SetData(GameSave.Instance.GetWorld(WorldName.Industry.ToString()), panel);
			        break;
			    case 3:
			        itemData.SetData(GameSave.Instance.GetWorld(WorldName.Funpark.ToString()), panel);
			        break;
			}
		}

        yield return null;
        if (GameSave.Instance.SelectedWorld != null)
        {
            Debug.Log("Scroll to Selected World: " + GameSave.Instance.SelectedWorld.Name);
            ScrollToSelected();
        }
        else
        {
            Debug.Log("Scroll to First World");
            list.ScrollToItem(0, 0);
        }
		
		UpdateGUI();
	}
	
	void GoToFlowerPark()
	{
		menu.panelManager.BringIn(MenuController.FlowerParkPanelName);
		// The sound comes from the scene's UIManager.
		UIManager uiManager = FindObjectOfType(typeof(UIManager)) as UIManager;
		AudioSource tempSoundSource = uiManager.GetComponent<AudioSource>();
		tempSoundSource.Play();
	}

	public void BuyUnlockLevels() 
	{
		Debug.Log("Click: Store");

		// Refreshes the unlock button right after the request.
		GameBuyAPI.Instance.StoreUnlock(true, false,false);
		StoreViewUpdate();
	}

    public void BuyFullGame()
    {
        Application.OpenURL(VersionHelper.GetFullVersionGooglePlayUrl());
    }
	
	public void BuyGame() 
	{
		Debug.Log("Click: Buy");

		GameBuyAPI.Instance.StoreUnlock(true, true,false);
	}

	public void BuyGameDonate() 
	{
		Debug.Log("Click: Donate");
		
		GameBuyAPI.Instance.StoreUnlock(true, true, true);
	}

	void OnInput (ref POINTER_INFO ptr)
	{
		if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
		{
			UIListItem item = ptr.targetObj as UIListItem;
			
			WorldMenuItem data = item.GetComponent<WorldMenuItem>();
			
			// A target without world data opens the flower park when its name contains FlowerPark.
			if (data)
			{
				WorldVO world = data.GetData();
				// A tap on a locked world does nothing.
				if (world.IsUnlocked)
				{
					GameSave.Instance.SetCurrentWorld(world);
					menu.panelManager.BringIn(MenuController.LevelSelectPanelName);
				}
			}
			else if (ptr.targetObj.name.Contains("FlowerPark"))
			{
				GoToFlowerPark();
			}
		}
	}
    public void ScrollToSelected()
    {
        Debug.Log("GameSave.Instance.SelectedWorld.Name: " + GameSave.Instance.SelectedWorld.Name);

        // The full game matches the saved world's name against each item's data and scrolls to
        // that item's Index; any other edition uses the fixed positions below.
        if (PublishVersion.appType == PublishVersion.VERSION.GAME)
        {
            foreach (UIListButton item in list.Items)
            {
                WorldMenuItem data = item.GetComponent<WorldMenuItem>();

                if (data)
                {
                    WorldVO world = data.GetData();
                    if (world != null)
                        if (world.Name == GameSave.Instance.SelectedWorld.Name)
                        {
                            list.ScrollToItem(item.Index, 0);
                            break;
                        }
                }
            }
        }
        else //FREEVERSION
        {
            // Only Forest, Cave and Industry scroll; other names leave the list in place. Industry
            // uses position 3 when PreviousWorld has the same name, else 2; e.g. previous Cave,
            // selected Industry gives 2.
            switch (GameSave.Instance.SelectedWorld.Name)
            {
                case "Forest": list.ScrollToItem(0, 0);
                    break;
                case "Cave": list.ScrollToItem(1, 0);
                    break;
                case "Industry":
                    if (GameSave.Instance.PreviousWorld.Name == GameSave.Instance.SelectedWorld.Name)
                        list.ScrollToItem(3, 0); //Locked
                    else
                        list.ScrollToItem(2, 0);
                    break;
            }

        }
    }
	
	/// <summary>
	/// Items without a BackgroundColorComponent leave the background as it is.
	/// </summary>
	public void ItemSnapped (IUIListObject item) 
	{
		BackgroundColorComponent backgroundColor  = item.gameObject.GetComponent<BackgroundColorComponent>();
		
		if (backgroundColor != null)
		{
			BackgroundColorChanger.FadeToColor(BackgroundColorChanger.GetColorByScreen(backgroundColor._color), 0.2f);
		}
	}
	
	public void Dragged () 
	{
		if (snappedItem != null)
		{
			snappedItem = null;
		}
	}
	
	void Update ()
	{
		// Escape brings in the Start panel.
		if (Input.GetKeyDown(KeyCode.Escape))
		{	
			uiPanelManager.BringIn("Start");
		}	
	}
}
