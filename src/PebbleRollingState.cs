/*
 * Rolling phase of a pebble: physics moves the body while this state watches visibility, speed,
 * ground contact and collisions. Each frame, after 5 seconds off-screen it moves the pebble to
 * complete with success. After more than 2.5 seconds slow or unseen, it reports the pebble
 * inactive once. Each physics step, it raycasts for ground, builds a downhill push from the slope
 * angle, plays rolling sound, and resets the push when the horizontal direction flips. Hitting
 * another pebble fires the attacker, plays the collision sounds and explosion once per pair, and
 * moves to complete with success.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

[RequireComponent(typeof (Attacker))]
public class PebbleRollingState : MonoBehaviour, IState {
    
    public enum GroundMaterial
    {
        Grass = 0,
        Rock,
        Log,
        Bridge,
        Chain
    };

    [Serializable]
    public class MaterialSound
    {
        public GroundMaterial material;
        public AudioClip loopingClip; // Loops.
        public AudioClip startingClip;
    };

    public float relativeVelocityForImpact = 40f;
    public float relativeVelocityForImpactToBlink = 500f;

    /// <summary>
    /// Cooldown between dust puffs, reset to 0.1 seconds after each one. OnEnter does not reset it.
    /// </summary>
    float rollingCounter = 0.1f;

    public List<MaterialSound> materialBasedSound;

    MaterialSound currentSound = null;

    public AudioClip collisionSound;

    public TemplateDelegate<Pebble,Pebble> onCollided;
    public TemplateDelegate<Pebble> onPebbleInactive;

    bool collided = false;

    PackedSprite sprite;
    Attacker attacker;

    Pebble pebble;

    float movingAngle = 0f;
    public float rollPushAmount = 0f;

    float oldXDirection = 0f;

    float isInvisibleTime = 0f;
    float isInactiveTime = 0f;

    public TemplateDelegate<Pebble> onStart;

    void Awake() {
        sprite = GetComponent<PackedSprite>();
        attacker = GetComponent<Attacker>();
        pebble = GetComponent<Pebble>();

        // The added AudioSource is what this.audio uses for the rolling loop.
        this.gameObject.AddComponent<AudioSource>();
    }

    private void onAnimationComplete(SpriteBase anim) {
        sprite.SetAnimCompleteDelegate(null);
        sprite.PlayAnim("Rolling");
        sprite.PauseAnim();
    }

    public void OnEnter()
    {
        movingAngle = 0f;
        oldXDirection = 0f;
        isInvisibleTime = 0f;
        isInactiveTime = 0f;
        pebble.IsAttacking = true;
        this.gameObject.layer = LayerMask.NameToLayer("PebbleInPlay");
        collided = false;
        pebble.rigidbody.drag = 0.1f;
        pebble.rigidbody.angularDrag = 0.05f;

        sprite.SetAnimCompleteDelegate(this.onAnimationComplete);

        if (onStart != null) {
            onStart(pebble);
        }
    }

    public void OnResume()
    {
        collided = false;
    }

    private void SetupState()
    {
    }

    public void OnUpdate()
    {
        rollingCounter -= Time.deltaTime;

        if (this.gameObject.renderer.isVisible == false) {
            isInvisibleTime += Time.deltaTime;

            // A pebble out of view for over 5 seconds counts as a success, so complete hides it
            // without an explosion.
            if (isInvisibleTime > 5f) {
                pebble.completeState.SetStateSuccess();
                pebble.stateMachine.SetState(pebble.completeState);
            }
        }
        else {
            isInvisibleTime = 0;
        }

        if (this.audio != null) {
            // Pitch follows speed. At 0 it is 0; at 15 the InverseLerp gives 0.5, and SmoothStep
            // turns that into 0.6; at 30 or more it is 1.2.
            this.audio.pitch = Mathf.SmoothStep(0f, 1.2f, Mathf.InverseLerp(0, 30f, rigidbody.velocity.magnitude));
        }

        if (pebble.IsAlive) {
            if (pebble.rigidbody.velocity.magnitude < 10 || pebble.renderer.isVisible == false) {
                isInactiveTime += Time.deltaTime;

                // IsAlive is cleared before the callback, so this block and the callback do not
                // repeat on later frames.
                if (isInactiveTime > 2.5f) {
                    pebble.IsAttacking = false;
                    pebble.IsAlive = false;

                    if (onPebbleInactive != null) {
                        onPebbleInactive(pebble);
                    }
                }
            }
            else {
                isInactiveTime = 0;
            }
        }
    }

    public void OnFixedUpdate()
    {
        int layerMask = 1 << LayerMask.NameToLayer("GroundCollision");

        // The ray starts half a sprite height above the pivot along local up and runs 1.5 heights
        // down. With a height of 2, it starts 1 unit above and reaches 2 units below the pivot.
        RaycastHit[] hits = Physics.RaycastAll(pebble.transform.position + sprite.height * 0.5f * pebble.transform.up, Vector3.down, sprite.height * 1.5f, layerMask);
        bool hit = hits.Length > 0;

        float angle = 0;
        if (hit) {
            // This is the ground normal's angle from vertical. Flat ground, with normal (0, 1),
            // gives 0. A 45° slope, with normal (0.707, 0.707), gives |π/4 − π/2| ≈ 0.785.
            angle = Mathf.Abs(Mathf.Atan2(hits[0].normal.normalized.y , hits[0].normal.normalized.x) - Mathf.PI/2);

            // On ground the push angle grows by 0.01 per physics step up to the slope angle; in
            // the air it falls by 0.1 per step down to 0. At 50 steps per second, reaching 0.785
            // takes about 79 steps, roughly 1.6 seconds.
            movingAngle += 0.01f;

            if (movingAngle > angle) {
                movingAngle = angle;
            }
        }
        else {
            movingAngle -= 0.1f;
            
            if (movingAngle < 0) {
                movingAngle = 0;
            }
        }

        // Check sound
        MaterialSound oldSound = currentSound;

        if (hit) {
            // The lookup matches the Grass entry whatever the hit surface is, and yields null if
            // the list has none.
            currentSound = materialBasedSound.Find((MaterialSound m) =>
            {
                return m.material == GroundMaterial.Grass;
            });

            if (currentSound != null) {
                // The starting clip plays only when the loop is not already playing, as when the
                // pebble first touches ground.
                if (this.audio.isPlaying == false) {
                    SoundEffectPlayer.Instance.PlayWithCooldown(0.02f, currentSound.startingClip, SoundEffectChannels.StartRolling);
                }

                this.audio.loop = true;

                // Assigning and playing only on a clip change or stop avoids restarting the loop
                // every step.
                if (this.audio.clip != currentSound.loopingClip || this.audio.isPlaying == false) {
                    this.audio.clip = currentSound.loopingClip;
                    this.audio.Play();
                }
            }
        }
        else {
            if (this.audio.isPlaying) {
                this.audio.Stop();
            }
        }

        // A horizontal direction flip drops the push back to zero. A velocity.x of exactly 0
        // leaves the stored direction unchanged.
        if (pebble.rigidbody.velocity.x > 0) {
            if(oldXDirection == -1) {
                movingAngle = 0;
            }

            oldXDirection = 1;
        }
        else if (pebble.rigidbody.velocity.x < 0) {
            if(oldXDirection == 1) {
                movingAngle = 0;
            }

            oldXDirection = -1;
        }

        // The extra downward acceleration applies only while descending on ground. Its size is
        // movingAngle × rollPushAmount, so the default rollPushAmount of 0 adds nothing.
        if (pebble.rigidbody.velocity.y < 0 && hit) {
            pebble.rigidbody.AddForce(Vector3.down * movingAngle * rollPushAmount, ForceMode.Acceleration);
        }
    }

    public void OnSuspend()
    {
    }

    public void OnExit()
    {
        pebble.IsAttacking = false;

        if (this.audio.isPlaying) {
            this.audio.Stop();
        }
    }

    void OnCollisionEnter(Collision collision) {
        // Create a dust field
        if (rollingCounter < 0 && collision.contacts.Length > 0) {
            if (pebble.rigidbody.angularVelocity.magnitude > 5) {
                rollingCounter = 0.1f;
                GameObject dustField = PrefabManager.Instance.ParticleDustPool.Aquire(collision.contacts[0].point, Quaternion.identity);
                dustField.transform.localScale = new Vector3(0.4f, 0.4f, 0.4f);
            }
        }

        // After the first pebble hit, later pebble hits are ignored until OnEnter or OnResume
        // clears the flag. Dust above still runs.
        if (collided) 
            return;
        
        Pebble otherPebble = collision.gameObject.GetComponent<Pebble>();

        if (otherPebble != null) {
            collided = true;

            if (onCollided != null) {
                onCollided.Invoke(pebble, otherPebble);
            }

            Vector3 firePos = transform.position + transform.up * sprite.height / 2f + Vector3.up * 5;
            attacker.Fire(firePos);

            // The first handler of a pair to get here sets both flags, so the other pebble's
            // handler skips the sounds and the explosion. Both pebbles still move to complete.
            if (!pebble.HasRunnedExplosion) {
                pebble.HasRunnedExplosion = true;

                if (!otherPebble.HasRunnedExplosion) {
                    otherPebble.HasRunnedExplosion = true;
                    
                    PebbleRollingState otherPebbleRolling = otherPebble.GetComponent<PebbleRollingState>();
                    // Two sounds play when the pebbles' collision clips differ. Only this pebble's
                    // clip plays when they match or the other has no rolling state.
                    if (otherPebbleRolling != null && collisionSound != otherPebbleRolling.collisionSound) {
                        SoundEffectPlayer.Instance.PlayWithCooldown(0f, this.collisionSound, SoundEffectChannels.PebbleCollision);
                        SoundEffectPlayer.Instance.PlayWithCooldown(0f, otherPebbleRolling.collisionSound, SoundEffectChannels.PebbleCollision_OtherPebble);
                    }
                    else {
                        SoundEffectPlayer.Instance.PlayWithCooldown(0f, this.collisionSound, SoundEffectChannels.PebbleCollision);
                    }

                    // If both pebbles collides
                    pebble.Explode(collision);
                }
            }

            pebble.completeState.SetStateSuccess();
            pebble.stateMachine.SetState(pebble.completeState);
        }
        else {
            // Play an animation based on relative velocity
            if (collision.relativeVelocity.sqrMagnitude > relativeVelocityForImpactToBlink) {
                sprite.PlayAnim("Rolling", 2);
            }
        }
    }
}
