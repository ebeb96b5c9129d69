/// <summary>
/// Win condition that never reports a win or a loss.
/// </summary>
public class NoWinCondition : IWinCondition
{
    public NoWinCondition()
    {

    }
    public bool CheckWin()
    {
        return false;
    }

    public bool CheckLoss()
    {
        return false;
    }
}
