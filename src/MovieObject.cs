using UnityEngine;

public class MovieObject : MonoBehaviour {

    VoidDelegate OnDone;

	// Use this for initialization
	void Awake () {
        if (animation != null && animation.clip != null)
        {
            animation.playAutomatically = false;
            // The event sits at the clip end, so AnimationDone fires once playback finishes.
            AnimationEvent animEvent = new AnimationEvent();
            animEvent.functionName = "AnimationDone";
            // Estimate the length of the animation
            animEvent.time = animation.clip.length;
            // Add the event to the clip
            animation.clip.AddEvent(animEvent);
        }
	}

    public void StartMovie(VoidDelegate onDone)
    {
        OnDone += onDone;
        animation.Play();
    }
	
    private void AnimationDone()
    {
        if (OnDone != null)
        {
            OnDone();
            // The callbacks are cleared after running, so each StartMovie callback runs once.
            OnDone = null;
        }
    }
}
