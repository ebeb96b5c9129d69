/*
 * Decides when a normal-play round is over. The constructor hooks monster hits, pebble start,
 * inactive and removal events, and monster kills. Each of these either tracks live pebbles or
 * restarts a 5-second quiet timer. Update, called from outside each frame, runs that timer while
 * active and calls the round-done delegate with true when it expires. While idle, it starts the
 * timer as soon as any live pebble is slow or off screen.
 */
using System.Collections.Generic;
using UnityEngine;

public class NormalPlayRoundController : IRoundController
{
    private TemplateDelegate<bool> _onRoundDone;
    private Monster[] _monsters;
    private List<Pebble> _pebbles;
    private List<Pebble> livePebbles;

    public float timeLimit = 5f;

    private float timeSinceLastEvent;

    private bool active;

    private readonly WinState _winState;
    private readonly IState _lossState;

    public NormalPlayRoundController(TemplateDelegate<bool> onRoundDone, ref VoidDelegate onEvent, List<Pebble> pebbles, Monster[] monsters)
    {
        _winState = Object.FindObjectOfType(typeof(WinState)) as WinState;
        _lossState = Object.FindObjectOfType(typeof(LossState)) as LossState;
        _monsters = monsters;
        _pebbles = pebbles;

        livePebbles = new List<Pebble>();
        onEvent += OnEvent;
        _onRoundDone += onRoundDone;

        foreach (var pebble in _pebbles)
        {
            pebble.rollingState.onPebbleInactive += OnPebbleRemove;
            pebble.rollingState.onStart += OnPebbleStart;
            pebble.completeState.onRemove += OnPebbleRemove;
        }

        foreach (var monster in _monsters)
        {
            monster.onKilled += OnMonsterKilled;
        }
    }

    #region IRoundController implementation

    public IState WinState
    {
        get
        {
            return _winState;
        }
    }

    public IState LossState
    {
        get
        {
            return _lossState;
        }
    }

    public void Restart()
    {
        livePebbles.Clear();
        active = false;
    }
    #endregion

    void OnEvent()
    {
        timeSinceLastEvent = 0f;
    }

    void OnPebbleStart(Pebble p)
    {
        livePebbles.Add(p);
    }

    void OnPebbleRemove(Pebble p)
    {
        livePebbles.Remove(p);
        // Removing a pebble also restarts the timer, so the round can end 5 seconds after the last
        // removal even when the live list is empty.
        StartRound();
    }

    void OnMonsterKilled(Monster m1)
    {
        // nonKingLeft turns true as soon as any other monster is not a King. Input is removed only
        // when none is left.
        bool nonKingLeft = false;
        foreach (var m2 in _monsters)
        {
            if (m2.type != MonsterType.King && m2 != m1)
            {
                nonKingLeft = true;
                break;
            }
        }
        if (!nonKingLeft)
        {
            removePebbleInput();
        }
        StartRound();
    }

    private void removePebbleInput()
    {
        foreach (var pebble in _pebbles)
        {
            pebble.RemovePebbleClick();
        }
    }

    private void StartRound()
    {
        timeSinceLastEvent = 0f;
        active = true;
    }

    public void Update()
    {
        if (active)
        {
            timeSinceLastEvent += Time.smoothDeltaTime;
            // With timeLimit 5, the round ends on the first frame where at least 5 seconds of
            // smoothed frame time have passed since the last event. Active is cleared first, so
            // the delegate fires once per round.
            if (timeSinceLastEvent >= timeLimit)
            {
                active = false;
                if (_onRoundDone != null)
                {
                    _onRoundDone(true);
                }
            }
        }
        else if (livePebbles.Count > 0)
        {
            for (int i = 0; i < livePebbles.Count; i++)
            {
                // Only the first slow or invisible pebble matters: it starts the timer and
                // returns, and later frames take the active branch instead. A speed below 1 unit
                // per second counts as settled.
                if (livePebbles[i].rigidbody.velocity.magnitude < 1f || !livePebbles[i].renderer.isVisible)
                {
                    StartRound();
                    return;
                }
            }
        }
    }
}
