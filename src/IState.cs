/// <summary>
/// A state run by a StateMachine: entered, suspended under a pushed state, updated while on top and
/// exited when replaced.
/// </summary>
public interface IState
{
	void OnEnter();
	void OnResume();
	void OnUpdate();
	void OnFixedUpdate();
	void OnSuspend();
	void OnExit();
}
