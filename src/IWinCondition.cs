/// <summary>
/// Asked when a round ends whether it was won or lost.
/// </summary>
public interface IWinCondition
{
	bool CheckWin();
	bool CheckLoss();
}
