/*
 * Play state: entering or resuming activates every spawn point and re-enables in-game sound. Each
 * update drives the level's round controller, and the controller's round-done callback picks the
 * win or loss state.
 */
using UnityEngine;

public class Play : MonoBehaviour, IState
{
	private Level level;
	private IGame _game;

	IRoundController roundController;

	private void Awake()
	{
		_game = GetComponent<GameComponent>();
		level = FindObjectOfType(typeof(Level)) as Level;
	}
	
	private void Start ()
	{
		// The controller is obtained in Start, after Awake has found the Level, and reports back
		// through OnRoundDone.
		roundController = level.GetRoundController(OnRoundDone);
	}

	public void OnEnter()
	{
		SetupState();
	}
	
	public void OnResume()
	{
		SetupState();
	}
	
	private void SetupState()
	{
		foreach(SpawnPoint spawnPoint in Object.FindObjectsOfType(typeof(SpawnPoint)) as SpawnPoint[])
		{
			spawnPoint.Activate();
		}
		MessageService.SetInGameSoundEnabled(true);
	}	
	
	public void Restart()
	{
		roundController.Restart();
	}

	private void OnRoundDone(bool done)
	{
		// The bool argument is ignored. Win is checked first, so a round that meets both
		// conditions counts as a win.
		if (level.winCondition.CheckWin())
		{
			GoogleAnalyticsPebbleUniverse.LevelWin(Application.loadedLevelName);
			_game.stateMachine.SetState(roundController.WinState);
		}
		else if (level.winCondition.CheckLoss())
		{
			// A loss in a fun park is logged to analytics as a win.
			if (level.type == LevelType.FunPark && Google.analytics)
			{
				// Fun park throwback to regular
				GoogleAnalyticsPebbleUniverse.LevelWin(Application.loadedLevelName);
			}
			else if (Google.analytics)
			{
				GoogleAnalyticsPebbleUniverse.LevelLoose(Application.loadedLevelName);
			}
			_game.stateMachine.SetState(roundController.LossState);
		}
	}

	public void OnUpdate()
	{
		roundController.Update();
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
