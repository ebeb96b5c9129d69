/// <summary>
/// Owner of the level's state machine.
/// </summary>
public interface IGame
{
	StateMachine stateMachine { get; }
}
