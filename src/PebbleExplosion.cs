/*
 * Plays a sprite animation once on RunExplosion, showing the renderer while it runs and hiding it
 * again when the completion delegate fires.
 */
using UnityEngine;

public class PebbleExplosion : MonoBehaviour {

    PackedSprite sprite;

	void Start () {
        sprite = GetComponent<PackedSprite>();
        renderer.enabled = false;

        sprite.SetAnimCompleteDelegate(this.onAnimationComplete);
	}

    public void RunExplosion() {
        sprite.PlayAnim(0);
        this.renderer.enabled = true;
    }

    private void onAnimationComplete(SpriteBase sprt) {
        sprite.StopAnim();
        this.renderer.enabled = false;
    }
}
