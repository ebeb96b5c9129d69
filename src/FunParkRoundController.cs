/*
 * Ends a fun-park round a fixed time after a pebble starts rolling. Each time the flower manager
 * reports a picked flower, that clock starts over. The constructor subscribes to the flower
 * manager and to each pebble's start callback, and Update, called from outside each frame,
 * advances a timer toward an 8-second timeout. When the rolling pebble leaves view or all flowers
 * are picked, the timer jumps close to the timeout, so the round ends soon after. Ending calls the
 * round-done delegate with true and hands control back to the follow camera.
 */
using System.Collections.Generic;
using UnityEngine;

public class FunParkRoundController : IRoundController
{
    private readonly TemplateDelegate<bool> _onRoundDone;

    private float timeout = 8f;
    private float gameEndedTime = 1f;
    private float timeoutTimer;
    private float delayTime = .0f;


    private bool active;
    private bool gameEnded;
    private bool delayFinnish;

    private Pebble rollingPebble;

    private SmoothFollow _smoothFollowCam;
    private WinFlowerPark _winState;

    public FunParkRoundController(TemplateDelegate<bool> onRoundDone, FlowerManager flowerManager, List<Pebble> pebbles)
    {
        _winState = Object.FindObjectOfType(typeof(WinFlowerPark)) as WinFlowerPark;
        _smoothFollowCam = Object.FindObjectOfType(typeof(SmoothFollow)) as SmoothFollow;

        _onRoundDone = onRoundDone;
        flowerManager.onFlowerPicked += OnEvent;
        flowerManager.onAllFlowersPicked += OnAllPicked;

        foreach (Pebble pebble in pebbles)
        {
            pebble.InitializeCallbacks(OnPebbleStarted);
        }
    }

    public void Restart()
    {
        active = false;
        gameEnded = false;
        delayFinnish = false;
    }

	
	private void OnPebbleStarted(Pebble p)
	{
		if (!gameEnded)
		{
			rollingPebble = p;
			active = true;
			timeoutTimer = 0;
		}
	}

    private void OnEvent()
    {
        if (!gameEnded)
        {
            timeoutTimer = 0.0f;
        }
    }

    private void OnAllPicked()
    {
	    gameEnded = true;
        // With the default values, the timer is set to 8 − 1 = 7, so the timeout check fires about
        // one second later.
        timeoutTimer = timeout - gameEndedTime;
    }

    public void Update()
    {
        if (active)
        {
            timeoutTimer += Time.smoothDeltaTime;

            if (!delayFinnish)
            {
                if (!rollingPebble.renderer.isVisible)
                {
                    // The timer jumps to 7.5 and the delay is 0.5, so the round ends once the
                    // timer passes 8.5, about one second after the pebble went off screen.
                    timeoutTimer = (timeout - .5f);
                    delayFinnish = true;
                    delayTime = 0.5f;
                }

                if (timeoutTimer >= timeout)
                {
                    if (rollingPebble.renderer.isVisible)
                    {
                        rollingPebble.SetComplete();
                        delayFinnish = true;
                        // A pebble still visible at the timeout is marked complete and gets 2 more
                        // seconds, so the round ends once the timer exceeds 10.
                        delayTime = 2f;
                    }
                    else
                    {
                        RoundDone();
                    }
                }
            }
            else
            {
                if (timeoutTimer > (timeout + delayTime))
                {
                    RoundDone();
                }
            }
        }
    }
	
	private void RoundDone()
	{
		active = false;
		if (_onRoundDone != null)
		{
			_onRoundDone(true);
		}
		_smoothFollowCam.ReturnControl();
	}
	
	public IState WinState
	{
		get { return _winState; }
	}

	public IState LossState
	{
		get { return _winState; }
	}

} 
