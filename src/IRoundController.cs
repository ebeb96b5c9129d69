/// <summary>
/// Decides when a round is over; Play then asks the win condition and enters WinState or
/// LossState.
/// </summary>
public interface IRoundController
{
	void Update();
	IState WinState { get; }
	IState LossState { get; }
	void Restart();
}
