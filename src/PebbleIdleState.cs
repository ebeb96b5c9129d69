/*
 * Loops the idle animation. Each completed animation lowers a counter, and when it reaches zero
 * one random extra animation plays with a random expression sound before the counter refills to
 * 7–24. OnEnter hooks the completion delegate and starts DoStart, which waits three frames and
 * then calls the handler directly to begin the first animation.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class PebbleIdleState : MonoBehaviour, IState {
    protected int idleCounter;

    public List<AudioClip> expressions;

    protected PackedSprite sprite;
    protected string idleAnimation = "Idle";
    protected int numOfIdleExtras = 3;

    private void onAnimationComplete(SpriteBase anim) {
        idleCounter--;

        // Zero extras means only the base idle loop ever plays.
        if (numOfIdleExtras == 0 || idleCounter > 0) {
            sprite.PlayAnim(idleAnimation);
        }
        else {
            updateIdleCounter();
            // The int Range returns 2 to numOfIdleExtras, and subtracting 1 gives 1 to
            // numOfIdleExtras−1. With 3 extras, this plays "Idle 1" or "Idle 2".
            int animationIndex = UnityEngine.Random.Range(2, numOfIdleExtras + 1) - 1;
            sprite.PlayAnim(idleAnimation + " " + animationIndex);
            SoundEffectPlayer.Instance.PlayWithCooldown(0.03f, expressions.GetRandom(), SoundEffectChannels.PebbleTalk);
        }
    }

    private void updateIdleCounter() {
        idleCounter = UnityEngine.Random.Range(7, 25);
    }

    public virtual void OnEnter() {
        updateIdleCounter();

        sprite = GetComponent<PackedSprite>();
        sprite.SetAnimCompleteDelegate(this.onAnimationComplete);
        this.enabled = true;

        // The collider stays off while idling, and OnResume turns it off again.
        collider.enabled = false;

        StartCoroutine("DoStart");
    }

    IEnumerator DoStart() {
        yield return null;
        yield return null;
        yield return null;
        onAnimationComplete(null);
    }

    public virtual void OnResume() {
        this.enabled = true;
        collider.enabled = false;
    }

    public virtual void OnUpdate() {
    }

    public virtual void OnFixedUpdate() {
    }

    public virtual void OnSuspend() {
        this.enabled = false;
    }

    public virtual void OnExit() {
        // DoStart is started by name, so it can be stopped by name.
        StopCoroutine("DoStart");
        this.enabled = false;
        // Unhooking the delegate stops the idle loop from replaying animations after another state
        // takes over.
        sprite.SetAnimCompleteDelegate(null);
    }
}
