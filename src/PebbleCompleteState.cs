/*
 * Final state of a pebble. On entry it calls onRemove, marks the pebble as neither alive nor
 * attacking, and hides it. The success flag, which callers set before switching here, decides
 * whether a small explosion plays first.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class PebbleCompleteState : MonoBehaviour, IState
{
    PackedSprite sprite;
    /// <summary>
    /// OnEnter never resets this, so the last SetStateSuccess or SetStateFailed call decides the
    /// outcome.
    /// </summary>
    bool hasSuccessed = false;
    public TemplateDelegate<Pebble> onRemove;

    Pebble pebble;

    void Awake()
    {
        sprite = GetComponent<PackedSprite>();
        pebble = GetComponent<Pebble>();
    }

    public void SetStateSuccess() {
        hasSuccessed = true;
    }

    public void SetStateFailed() {
        hasSuccessed = false;
    }

    IEnumerator RemoveCollider(float delay) {
        yield return new WaitForSeconds(delay);

        this.gameObject.rigidbody.velocity = Vector3.up * 10;
        this.gameObject.collider.isTrigger = true;
    }

    IEnumerator RemoveObject(float delay) {
        yield return new WaitForSeconds(delay);
        Hide();
    }

    private void Hide() {
        renderer.enabled = false;
        collider.enabled = false;
        // Hiding disables drawing and collision and parks the object at (10000, 10000, 10000), the
        // same spot Pebble.Restart uses.
        transform.position = Vector3.one * 10000;
    }

    public void OnEnter()
    {
        if (onRemove != null) {
            onRemove(pebble);
        }

        pebble.IsAlive = false;
        pebble.IsAttacking = false;

        SetupState();
    }

    public void OnResume()
    {
    }

    private void SetupState()
    {   
        if(hasSuccessed) {
            Hide();
        }
        else {
            // The explosion sits half the sprite height along the pebble's local up. A sprite
            // height of 2, for example, places it 1 unit above the pivot.
            Vector3 explodePos = transform.position + sprite.height * 0.5f * transform.up;
            PebbleExplosion explosion = PrefabManager.Instance.ParticleExplosionPool.Aquire<PebbleExplosion>(explodePos, Quaternion.identity);
            explosion.transform.localScale = new Vector3(0.5f, 0.5f, 0.5f);
            explosion.RunExplosion();

            Hide();
        }
    }

    public void OnUpdate()
    {
    }

    public void OnFixedUpdate()
    {
    }

    public void OnSuspend()
    {
    }

    public void OnExit()
    {
    }
}
