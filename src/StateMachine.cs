using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// A stack of states; only the top one is current and gets updated. States may switch the machine
/// from inside their own callbacks.
/// </summary>
public class StateMachine
{
	private readonly Stack<IState> states = new Stack<IState>();
	
	/// <summary>
	/// Setting the current state again does nothing. Otherwise the current state is exited, the
	/// states under it are dropped without callbacks, and the new one is entered.
	/// </summary>
	public void SetState(IState state)
	{
		IState current = GetCurrentState();
		if(current == state)
			return;
		
		if(current != null)
			current.OnExit();
		
		states.Clear();
		states.Push(state);
		state.OnEnter();
	}
	
	/// <summary>
	/// The current state is suspended and kept underneath the new one.
	/// </summary>
	public void PushState(IState state)
	{
		IState current = GetCurrentState();
		if(current != null)
			current.OnSuspend();
		
		states.Push(state);
		state.OnEnter();
	}
	
	public bool HaveState()
	{
		return states.Count > 0;
	}
	
	public IState GetCurrentState()
	{
		return states.Count > 0 ? states.Peek() : null;
	}
	
	public void Update()
	{
		IState current = GetCurrentState();
		if(current != null)
			current.OnUpdate();
	}
	
	public void FixedUpdate()
	{
		IState current = GetCurrentState();
		if(current != null)
			current.OnFixedUpdate();
	}
}
