/*
 * Holds a pebble's state machine and switches it between idle, waiting to attack, moving up in
 * line, win and complete; Update and FixedUpdate only forward to the machine. Awake creates the
 * machine, caches the state components and the sphere collider's vertical center, then calls Setup
 * to put the pebble into idle. Restart parks the pebble far away, restores rendering, collision
 * and kinematic physics, resets the child Attacker and reruns Setup, so one pebble object can be
 * used again. Explode spawns pooled explosion effects, shakes the camera and places a dust effect
 * on the ground under the collision.
 */
using UnityEngine;

[RequireComponent (typeof (PebbleIdleState))]
[RequireComponent (typeof (PebbleRollingState))]
[RequireComponent (typeof (PebbleMoveUpInLineState))]
[RequireComponent (typeof (PebbleWaitingToAttackState))]
public class Pebble : MonoBehaviour {
    public PebbleDelegate OnPebbleStarted;

    [HideInInspector] public PebbleWaitingToAttackState waitToAttack;
    [HideInInspector] public PebbleIdleState idle;
    [HideInInspector] public PebbleWinState winState;
    [HideInInspector] public PebbleCompleteState completeState;

    /// <summary>
    /// Set during a rolling collision so that only one pebble of a colliding pair plays the
    /// explosion; Restart clears it.
    /// </summary>
    [HideInInspector] public bool HasRunnedExplosion = false;

    public StateMachine stateMachine { get; private set; }
    [HideInInspector] public PebbleRollingState rollingState;

    [HideInInspector] public bool IsAttacking = false;

    public bool IsAlive = true;

    /// <summary>
    /// Local y of the sphere collider's center. It stays 0 if the collider is not a SphereCollider.
    /// </summary>
    public float centerOffset { get; private set; }

    public int sortIndex = 0;
    public int sortIndexOffline = 0;

    void Awake ()
    {
        stateMachine = new StateMachine();
        WinScreenPebble.EnableWinPebble(this.gameObject.name);

        idle = GetComponent<PebbleIdleState>();
        waitToAttack = GetComponent<PebbleWaitingToAttackState>();
        rollingState = GetComponent<PebbleRollingState>();
        winState = GetComponent<PebbleWinState>();
        completeState = GetComponent<PebbleCompleteState>();

        SphereCollider sphere = collider as SphereCollider;
        if (sphere != null) { // it's very unlikely to have boxes for pebles, just say we always have spheres;
            centerOffset = sphere.center.y;
        }

        Setup();
    }

    public void Setup()
    {
        // Both components start disabled. Idle's OnEnter turns itself back on when the machine
        // enters it.
        idle.enabled = false;
        waitToAttack.enabled = false;

        IsAlive = true;
        IsAttacking = false;

        stateMachine.SetState(idle);
        waitToAttack.OnRestart();
    }

    public void Restart()
    {
        // Parks the pebble at (10000, 10000, 10000). Making it kinematic keeps physics from moving
        // it while it is parked.
        this.transform.position = Vector3.one * 10000;
        rigidbody.isKinematic = true;
        renderer.enabled = true;
        collider.enabled = true;
        HasRunnedExplosion = false;

        Attacker attacker = GetComponentInChildren<Attacker>();
        if (attacker != null) {
            attacker.Restart();
        }

        Setup();
    }

    void Update ()
    {
        stateMachine.Update();
    }

    void FixedUpdate()
    {
        stateMachine.FixedUpdate();
    }

    public void InitializeCallbacks(PebbleDelegate onPebbleStarted)
    {
        waitToAttack.InitializeCallbacks(onPebbleStarted);
    }

    public void InitializeCallbackTrigger(PebbleDelegate onPebbleWaitTrigger)
    {
        waitToAttack.InitializeCallbacksTrigger(onPebbleWaitTrigger);
    }

    public void SetIdle()
    {
        stateMachine.PushState(idle);
    }

    public void SetComplete()
    {
        stateMachine.PushState(completeState);
    }

    public void SetWaitForAttack()
    {
        stateMachine.SetState(waitToAttack);
    }

    public void SetWinLevel()
    {
        // Pushes win only when some state is active and it is not already win, so repeated calls
        // do not push it again.
        if(stateMachine.HaveState() && winState != stateMachine.GetCurrentState()) { 
            stateMachine.PushState(winState);
        }
    }

    public void RemovePebbleClick()
    {
        waitToAttack.RemoveClickArea();
    }

    /// <summary>
    /// Each call builds a fresh PebbleMoveUpInLineState object rather than using a component. The
    /// flag tells that state whether to go on to waitToAttack when it arrives.
    /// </summary>
    public void SetMoveUpALevel(bool nextToAttack, Vector3 position, float delay)
    {
        if(nextToAttack) {
            stateMachine.SetState(new PebbleMoveUpInLineState(stateMachine, this.transform, position, true, delay)); 
        }
        else {
            stateMachine.SetState(new PebbleMoveUpInLineState(stateMachine, this.transform, position, false, delay)); 
        }
    }

    public void Explode(Collision collision) {
        PebbleExplosion explosion = PrefabManager.Instance.ParticleExplosionPool.Aquire<PebbleExplosion>(
            this.gameObject.transform.position, 
            Quaternion.Euler(0f,0f, Random.Range(0,360))
        );

        PebbleExplosion explosion2 = PrefabManager.Instance.ParticleExplosionParticlesPool.Aquire<PebbleExplosion>(
            this.gameObject.transform.position, 
            Quaternion.Euler(0f, 0f, Random.Range(0, 360))
        );

        // Both effects share a 0.7 scale and a random z rotation.
        explosion2.transform.localScale = explosion.transform.localScale = new Vector3(0.7f, 0.7f, 0.7f);

        explosion.RunExplosion();
        explosion2.RunExplosion();

        if (Camera.main != null) {
            CameraShake shake = Camera.main.GetComponent<CameraShake>();
            if (shake != null) {
                shake.ShakePebbleCollision();
            }
        }

        int layerMask = 1 << LayerMask.NameToLayer("GroundCollision");
        RaycastHit hit;

        // Casts down 10 units from 1 unit above the other collider's position, against the
        // GroundCollision layer. The dust keeps the hit's x and y but uses a fixed z of -1.5.
        if (Physics.Raycast(collision.collider.transform.position + Vector3.up, Vector3.down, out hit, 10.0f, layerMask)) {
            GameObject dustField = PrefabManager.Instance.ParticleDustLeftPool.Aquire(
                new Vector3(hit.point.x, hit.point.y, -1.5f), 
                Quaternion.identity
            );

            dustField.transform.localScale = Vector3.one;

            // Ground tagged OtherObject aligns the dust to the surface normal; any other ground
            // uses the inverse of the hit transform's forward axis as up.
            if (hit.transform.CompareTag("OtherObject")) {
                dustField.transform.up = hit.normal;
            }
            else {
                dustField.transform.up = -hit.transform.forward;
            }
        }
    }
}
