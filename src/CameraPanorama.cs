/*
 * Runs a camera tour over the main camera's snap points when entered or resumed, then switches the
 * state machine to the play state. SetupState hides the in-game panel, disables CameraMover and
 * turns its snappings into a path. OnUpdate then alternates between Moving, where the camera eases
 * toward one point, and Resting, where a timer runs before SetNextTarget picks the next point.
 * When the path is used up, Complete restores the mover and the panel. A touch, or PanoramaActive
 * being false, jumps the tour to its final point.
 */
using UnityEngine;

public class CameraPanorama : MonoBehaviour, IState
{
	enum InternalState
	{
		None,
		Moving,
		Resting,
	}
	
	/// <summary>
	/// Smooth time passed to SmoothDamp, so it sets how quickly each leg closes in on its point.
	/// </summary>
	public float pointDeltaTime = 0.5f;
	/// <summary>
	/// Seconds to rest at each reached point before the next one is chosen.
	/// </summary>
	public float restDeltaTime = 0.1f;
	
	private bool _isReady = false;
	private IGame _game;
	private IState _playState;
	private CameraMover cameraMover;
	private bool moverWasEnabled;

	private Vector3 currentTarget = Vector3.zero;
	private GameObject ingameMenu;
	
	private Vector3 velocity = Vector3.zero;
	
	private float currentTime;
	
	private InternalState internalState;
	private Transform cameraTransform;
	private Vector3[] path;
	private int currentPathId;
	
	private void Awake()
	{
		_game = GetComponent<GameComponent>();
		_playState = GetComponent<Play>();
		cameraMover = Camera.main.GetComponent<CameraMover>();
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
		foreach(UIPanel panel in GetComponentsInChildren<UIPanel>())
		{
			if (panel.gameObject.name == "InGame")
			{
				ingameMenu = panel.gameObject;
				ingameMenu.SetActive(false);
				break;
			}
		}
		
		// CameraMover is disabled so that it does not fight the tour over the camera position;
		// Complete hands it back as the level left it (on in fun parks, off elsewhere).
		moverWasEnabled = cameraMover.enabled;
		cameraMover.enabled = false;
		
		cameraTransform = cameraMover.transform;
		path = new Vector3[cameraMover.snappings.Count];
		for (int i = 0; i < cameraMover.snappings.Count; i++)
		{
			Vector2 a = cameraMover.snappings[i];
			// Snap points are 2D, so the camera's current z is kept and the tour only pans.
			path[i] = new Vector3(a.x, a.y, cameraTransform.position.z);
		}
		
		// Starting below zero stretches the first rest: with restDeltaTime 0.1, the first target
		// is chosen after 2.1 seconds of smoothDeltaTime.
		currentTime = -2;
		internalState = InternalState.Resting;
	}
	
	private void SetNextTarget()
	{
		if (path.Length > currentPathId)
		{
			currentTarget = path[currentPathId++];
			internalState = InternalState.Moving;
		}
		else
		{
			Complete();
		}
	}
	
	private void SetLastTarget()
	{
		// With no snappings there is no target: the tour stays at rest and ends after it.
		if (path.Length == 0)
			return;
		// After a skip, currentPathId still holds the last index, so SetNextTarget picks that same
		// point once more, and only the rest after it calls Complete.
		currentPathId = path.Length - 1;
		currentTarget = path[currentPathId];
		internalState = InternalState.Moving;
	}
	
	private bool IsLastTarget()
	{
		return currentPathId >= path.Length - 1;
	}

	public bool IsComplete
	{
		get { return _isReady; }
	}
	
	private void Complete()
	{
		_isReady = true;
		cameraMover.enabled = moverWasEnabled;

		// enable ingame - shows up
		if (ingameMenu != null)
			ingameMenu.SetActive(true);
		
		_game.stateMachine.SetState(_playState);
	}
	
	public void OnUpdate()
	{
		if (_isReady)
			return;
		
		if (!Settings.PanoramaActive || Input.touchCount > 0)
		{
			if (!IsLastTarget())
				SetLastTarget();
		}
		
		if (internalState == InternalState.Moving)
		{
			cameraTransform.position = Vector3.SmoothDamp(cameraTransform.position, currentTarget, ref velocity, pointDeltaTime);
			
			// A point counts as reached within 0.1 units, and velocity is not reset, so it carries
			// into the next leg.
			if (Vector3.Distance(cameraTransform.position, currentTarget) < 0.1f)
			{
				currentTime = 0;
				internalState = InternalState.Resting;
			}
		}
		else if (internalState == InternalState.Resting)
		{
			currentTime += Time.smoothDeltaTime;
			if (currentTime >= restDeltaTime)
			{
				currentTime = 0;
				SetNextTarget();
			}
		}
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
