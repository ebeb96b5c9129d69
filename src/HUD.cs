using UnityEngine;
using System.Collections;

public class HUD : MonoBehaviour 
{
	public SpriteText scoreText;
	
	UIPanelManager panelManager;
	
	private int levelRetires = 0;
	
	public UIBtnChangePanel     ingamePause;
	
	public enum HudType
	{
		Normal,
		FunPark
	}
	void Awake()
	{
		panelManager = GetComponent<UIPanelManager>();
		ScoreManager.Instance.OnScoreChanged += ScoreChanged;
		
		PersistantGameData.Instance.SetValue(PersistantGameData.INGAME_PAUSE, "0");
	}
	
	// Use this for initialization
	void Start () 
	{
		ScoreChanged(0); // to set the first scores
		ListenForTickets();
	}
	
	public void ingamePauseButton(bool hide)
	{
			ingamePause.Hide(hide);
		
	}
	
	void ListenForTickets()
	{
		GoldenTicket[] tickets = (GoldenTicket[])FindObjectsOfType(typeof(GoldenTicket));
		foreach(GoldenTicket t in tickets)
		{
			if(TicketVO.IsTicketUnlocked(t.tickedId)) //We have already unlocked this ticker, destroy it
				Destroy (t.gameObject);
			else
				t.AttachPickedUp(OnTicketPickedUp);
		}
	}
	
	void OnTicketPickedUp(GoldenTicket ticket)
	{
		panelManager.BringInImmediate("FlowerFound");
	}
	
	public void OnPause()
	{
		MessageService.SetInGameSoundEnabled(false);
		MessageService.SetInGameButtonsEnabled(false);
		MusicPlayer.Instance.Silence();
		Time.timeScale = 0;
		
		PersistantGameData.Instance.SetValue(PersistantGameData.INGAME_PAUSE, "1");
	}
	
	public void OnContinue()
	{
		MessageService.SetInGameSoundEnabled(true);
		MessageService.SetInGameButtonsEnabled(true);
		MusicPlayer.Instance.SetVolume(1.0f);
        Time.timeScale = 1;
		
		PersistantGameData.Instance.SetValue(PersistantGameData.INGAME_PAUSE, "0");
	}
	
	public void OnNextLevel()
	{
		GameSave.Instance.LoadNextLevel();
		Application.LoadLevelAdditive(SceneHelper.GetCorrectScene("Loading"));
	}
	
	
	public void OnReplay()
	{
		OnContinue();
		// restart all spawn points and reparse the level
		SpawnPoint[] spawnPoints = (SpawnPoint[])FindObjectsOfType(typeof(SpawnPoint));
		foreach(SpawnPoint spawnPoint in spawnPoints)
		{
			spawnPoint.Restart();
		}
	
		
		Monster[] monsters = (Monster[])FindObjectsOfType(typeof(Monster));
		foreach(Monster monster in monsters)
		{
			monster.Restart();
		}
		
		FlowerPickup[] flowers = (FlowerPickup[])FindObjectsOfType(typeof(FlowerPickup));
		foreach(FlowerPickup f in flowers)
		{
			f.Restart();
		}
		
		
		FlowerManager flowerManager = (FlowerManager)FindObjectOfType(typeof(FlowerManager));
		if(flowerManager != null)
		{
			flowerManager.Restart();
		}
		
		Level level = (Level)FindObjectOfType(typeof(Level));
		if(level != null)
		{
			level.OnRestart();
		}
		
		PrefabManager.Instance.Restart();
		
		ScoreManager.Instance.ResetScore();
		
		//To reset the spots placement
		Play play = (Play)FindObjectOfType(typeof(Play));
		if(play != null)
			play.Restart();
		
		if(Application.loadedLevelName.ToLower().Contains("funpark"))
		{
			CameraMover mover = (CameraMover)FindObjectOfType(typeof(CameraMover));
			if(mover != null)
			{
				mover.OnReset();
				mover.enabled = true;
			}
			
			SmoothFollow follower = (SmoothFollow)FindObjectOfType(typeof(SmoothFollow));
			if(follower != null)
			{
				follower.ReturnControl();
			}
		}
		
		
		
		GejserWater[] gejsers = (GejserWater[])FindObjectsOfType(typeof(GejserWater));
		foreach(GejserWater g in gejsers)
		{
			g.ReStart();
		}
		
		GoldenTicket[] tickets = (GoldenTicket[])FindObjectsOfType(typeof(GoldenTicket));
		foreach(GoldenTicket t in tickets)
		{
			t.OnRestart();
		}
		
		GameComponent gameCom = (GameComponent)FindObjectOfType(typeof(GameComponent));
		if(gameCom != null)
		{
			gameCom.Restart();
		}
		//Reset level state
		MonsterHandler handler = (MonsterHandler)FindObjectOfType(typeof(MonsterHandler));
		if(handler != null)
		{
			handler.levelState.reset();
		}
		
		Projectile[] projectiles = (Projectile[])FindObjectsOfType(typeof(Projectile));
		foreach(Projectile projectile in projectiles)
		{
			projectile.OnRestart();
		}
		
		levelRetires++;
		GoogleAnalyticsPebbleUniverse.LevelRetry(Application.loadedLevelName, levelRetires);
	}
	
	public void OnLevelSelector()
	{
		PersistantGameData.Instance.SetValue("CURRENT_LEVEL", string.Empty);
		PersistantGameData.Instance.SetValue(Loading.loadingKey, SceneHelper.GetCorrectScene("MainMenu"));
	
		Application.LoadLevelAdditive(SceneHelper.GetCorrectScene("Loading"));
	}
	
	public void OnLevelSelectorFunPark()
	{
		PersistantGameData.Instance.SetValue("CURRENT_LEVEL", string.Empty);
		PersistantGameData.Instance.SetValue(Loading.loadingKey, SceneHelper.GetCorrectScene("MainMenu"));
		PersistantGameData.Instance.SetValue(MenuController.InitialPanelKey, MenuController.FlowerParkPanelName);
			
		Application.LoadLevelAdditive(SceneHelper.GetCorrectScene("Loading"));
	}
	
	
	public void GoToFlowerParkLevel()
	{
		Level level = (Level)FindObjectOfType(typeof(Level));
		if(level != null && level.type == LevelType.Normal)
		{
			//Got Ticket?
			MonsterHandler handler = (MonsterHandler)FindObjectOfType(typeof(MonsterHandler));
			if(handler != null && handler.levelState.gotTicket)
			{
				// Go to flowerpark by Ticket:
				PersistantGameData.Instance.SetValue(MenuController.InitialPanelKey, MenuController.FlowerParkPanelName);
				PersistantGameData.Instance.SetValue(Loading.loadingKey, "funpark_" + (handler.levelState.gotTicketId));
			
				Application.LoadLevelAdditive(SceneHelper.GetCorrectScene("Loading"));
			}
		}
	}
	
	private void ScoreChanged(int score)
	{
		if(scoreText != null)
		{
			scoreText.Text = ValueFormatter.formatScore(score);
		}
	}
	
	public void Win(LevelState levelState, int oldScore)
	{
		
		PersistantGameData.Instance.SetValue(PersistantGameData.INGAME_PAUSE, "1");
		MessageService.SetInGameButtonsEnabled(false);
		MessageService.SetInGameSoundEnabled(false);
		StartCoroutine(ShowWinScreen(levelState.Score, oldScore, levelState.gotTicket, levelState.TotalNumberOfMonstersKilled));
	}
	
	IEnumerator ShowWinScreen(int score, int oldScore, bool gotTicket, int numMonstersKilled)
	{
		yield return null;
		panelManager.BringInImmediate("Win");
		while(!GetComponentInChildren<WinScreen>())
		{
			
			yield return new WaitForEndOfFrame();
		}
		WinScreen win = GetComponentInChildren<WinScreen>();
		Level level = (Level)FindObjectOfType(typeof(Level));
		if (level.type == LevelType.FunPark)
		{
			win.Display(score, oldScore, gotTicket, numMonstersKilled, 0);
		}
		else
		{
			win.Display(score, oldScore, gotTicket, numMonstersKilled, GameSave.Instance.SelectedLevel.NumberOfEnemies);
		}
	}
	
	/// <summary>
	/// FlowerPark exclusive win
	/// </summary>
	public void FlowerparkWin(int score, int oldHigscore)
	{
		
		PersistantGameData.Instance.SetValue(PersistantGameData.INGAME_PAUSE, "1");
		MessageService.SetInGameButtonsEnabled(false);
		MessageService.SetInGameSoundEnabled(false);
		StartCoroutine(ShowWinScreen(score, oldHigscore, false, 0));
	}
	
	IEnumerator ShowWinFunPark()
	{
		
		while(!GetComponentInChildren<WinScreenFunPark>())
		{
			
			yield return new WaitForEndOfFrame();
		}
		WinScreenFunPark win = GetComponentInChildren<WinScreenFunPark>();
		win.Display();
	}
	
	
	public void RateThisApp()
	{
			GameAPI.Instance.RateThisApp();
			#if UNITY_IPHONE
			if(PublishVersion.appType == PublishVersion.VERSION.PAID)
			{
				GameAPI.Instance.AdfonicTag("appfunction:rate_app");
			}
			#endif
		
	}

	public void LikeFacebook()
	{
		Level level = (Level)FindObjectOfType(typeof(Level));
		
		string message = string.Empty;
		string score = string.Empty;
		
		if(level.type == LevelType.FunPark)
		{
			string[] split = Application.loadedLevelName.Split("_"[0]);
			int id = int.Parse(split[1]);
			
			message = Localization.GetLocalizedPhrase("Funpark") + " -" + id + "-";
			score = ValueFormatter.formatScore(TicketVO.Score(id));
			
		}
		else
		{
			message = Localization.GetLocalizedPhrase(GameSave.Instance.SelectedWorld.Name) + " -" + GameSave.Instance.SelectedLevel.LevelId + "-";
			score = ValueFormatter.formatScore(GameSave.Instance.CurrentLevel.Score);
		}
		
		Debug.Log("Post to facebook: " + message + ", with score: " + score);
		
		GameSocialAPI.Instance.LikeFacebook(message, score);
		
		#if UNITY_IPHONE
		if(PublishVersion.appType == PublishVersion.VERSION.PAID)
		{
			GameAPI.Instance.AdfonicTag("appfunction:shareWithFriends");
		}
		#endif		
	}
	
	public void LikeTwitter()
	{
		Level level = (Level)FindObjectOfType(typeof(Level));
		
		string message = string.Empty;
		string score = string.Empty;

		if(level.type == LevelType.FunPark)
		{
			string[] split = Application.loadedLevelName.Split("_"[0]);
			int id = int.Parse(split[1]);
			
			message = Localization.GetLocalizedPhrase("Funpark") + " -" + id + "-";
			score = ValueFormatter.formatScore(TicketVO.Score(id));
			
		}
		else
		{
			message = Localization.GetLocalizedPhrase(GameSave.Instance.SelectedWorld.Name) + " -" + GameSave.Instance.SelectedLevel.LevelId + "-";
			score = ValueFormatter.formatScore(GameSave.Instance.CurrentLevel.Score);
		}
		Debug.Log("Post to twitter: " + message + ", with score: " + score);
		GameSocialAPI.Instance.LikeTwitter(message, score);
		
		#if UNITY_IPHONE
		if(PublishVersion.appType == PublishVersion.VERSION.PAID)
		{
			GameAPI.Instance.AdfonicTag("appfunction:tweet");
		}
		#endif	
	}
	
	public void StoreUnlock()
	{
		Debug.Log("Click store unlock");
		GameBuyAPI.Instance.StoreUnlock(false,false,false);
		
		#if UNITY_IPHONE	
		GameAPI.Instance.AdfonicTag("appfunction:upgrade_popup");
		#endif
	}
}
