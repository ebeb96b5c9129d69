using UnityEngine;

/// <summary>
/// Drives the level state machine. It sits on the object with CameraPanorama and Play: the level
/// starts with the panorama tour, which switches to Play when it is done.
/// </summary>
public class GameComponent : MonoBehaviour, IGame
{
	private readonly StateMachine _stateMachine = new StateMachine();
	
	public StateMachine stateMachine
	{
		get { return _stateMachine; }
	}
	
	/// <summary>
	/// The tour starts a frame after Start, once Level has handed the camera mover its snapping points.
	/// </summary>
	System.Collections.IEnumerator Start()
	{
		yield return null;
		_stateMachine.SetState(GetComponent<CameraPanorama>());
	}
	
	void Update()
	{
		_stateMachine.Update();
	}
	
	void FixedUpdate()
	{
		_stateMachine.FixedUpdate();
	}
	
	/// <summary>
	/// Back to Play after a replay; the panorama is not run again.
	/// </summary>
	public void Restart()
	{
		_stateMachine.SetState(GetComponent<Play>());
	}
}
