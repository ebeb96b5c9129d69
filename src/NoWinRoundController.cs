/*
 * Round controller that does nothing on update or restart and offers no win or loss state.
 */
using UnityEngine;

public class NoWinRoundController : IRoundController
{
    public NoWinRoundController()
    {

    }

    public void Update()
    {
    }

    public IState WinState
    {
        get { return null; }
    }

    public IState LossState
    {
        get { return null; }
    }

    public void Restart()
    {
    }
}
