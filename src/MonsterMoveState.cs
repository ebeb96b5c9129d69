/*
 * Drives a monster's movement each frame along a path and, at random intervals, plays a mood
 * reaction made of a sound and an eye and mouth animation. Awake caches components and half the
 * body collider's height. Start then builds the PathFollower and sets _started. Hoover gets a
 * two-point vertical route from the current position, and every other type uses the child
 * TweenPath. OnEnter may arrive before Start, and it then waits in a coroutine until _started is
 * true. OnUpdate counts down the mood timer, then moves by type: Normal follows the path, Hoover
 * moves circularly, and Walk takes a path point and snaps down to the ground below it.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class MonsterMoveState : MonoBehaviour, IState
{
    [HideInInspector]
    [SerializeField]
    public MonsterMoveType moveType;
    [HideInInspector]
    [SerializeField]
    public PathFollower.MoveType pathMoveType = PathFollower.MoveType.Circle;

    private Monster monster;
    private PathFollower path;
    private TweenPath tween;

    [HideInInspector]
    [SerializeField]
    public float moveSpeedModifier;

    /// <summary>
    /// Seconds left until the next mood change, refilled to a random value between 8 and 16 by
    /// updateTimer.
    /// </summary>
    private float moodCounter = 0f;
    /// <summary>
    /// Half the world-bounds height of the Body collider, measured once in Awake. Walk mode adds it
    /// above the ground hit point so the body rests on the ground instead of sinking halfway into
    /// it.
    /// </summary>
    private float colliderSize = 0;

    private Transform moveTransform;

    private bool _started;

    private MonsterEye eye;
    private MonsterMouth mouth;

    public List<AudioClip> laughSounds = new List<AudioClip>();
    public List<AudioClip> talkSounds = new List<AudioClip>();

    void Awake() {
        tween = GetComponentInChildren<TweenPath>();
        monster = GetComponent<Monster>();

        moveTransform = transform;

        colliderSize = monster.GetComponentInChildren<Body>().GetComponent<Collider>().bounds.size.y * 0.5f;

        eye = GetComponentInChildren<MonsterEye>();
        mouth = GetComponentInChildren<MonsterMouth>();
    }

    void Start() {
        if(moveType == MonsterMoveType.Hoover) {
            Vector3[] route = new Vector3[2];
            route[0] = moveTransform.position;
            route[1] = moveTransform.position + Vector3.up;

            SimplePath tweenRoute = new SimplePath(route);

            // Each hovering monster draws its own speed from this range, so the bobbing differs
            // between instances.
            float speed = UnityEngine.Random.Range(3.022535f, 4.922535f);

            path = new PathFollower(moveTransform, tweenRoute, 0f, speed);
        }
        else {
            // For every other move type, moveSpeedModifier is passed in the speed position.
            path = new PathFollower(moveTransform, tween, 0f, moveSpeedModifier);   
        }

        // This is set only after path exists. OnEnter checks it, but Restart uses path without a
        // check, so Restart needs Start to have run.
        _started = true;
        updateTimer();
    }

    private void updateTimer() {
        moodCounter = UnityEngine.Random.Range(8f, 16f);
    }

    private void changeMood() {

        // The int overload of Random.Range excludes its upper bound, so this picks 0 or 1, giving
        // each mood a half chance.
        bool isGood = UnityEngine.Random.Range(0, 2) == 1;

        if (isGood) {
            SoundEffectPlayer.Instance.PlayWithCooldown(0.5f, laughSounds.GetRandom(), SoundEffectChannels.MonsterLaugh);
        }
        else {
            SoundEffectPlayer.Instance.PlayWithCooldown(0.5f, talkSounds.GetRandom(), SoundEffectChannels.MonsterTalk);    
        }

        if (eye != null) {
            eye.StartExtraAnimation(isGood);
        }

        if (mouth != null) {
            mouth.StartExtraAnimation(isGood);
        }

        // Extra animations stop 6 seconds later. The next mood needs at least 8 seconds of counted
        // time, so the stop usually comes first.
        StartCoroutine(removeMood(6f));
    }

    private IEnumerator removeMood(float delay) {
        yield return new WaitForSeconds(delay);
        if (eye != null) {
            eye.StopExtraAnimation();
        }

        if (mouth != null) {
            mouth.StopExtraAnimation();
        }
    }

    /// <summary>
    /// Checks once per frame until Start has run, then calls OnEnter again, which now gets past its
    /// guard.
    /// </summary>
    IEnumerator WaitForStart() {
        while(!_started) {
            yield return null;
        }

        OnEnter();
    }

    public void Restart() {
        if(moveType == MonsterMoveType.Hoover) {
            path.SetRandomStartPoint();
        }
        else {
            path.SetPosition(0);
        }
    }

    public void OnEnter() {

        if(!_started) { 
            StartCoroutine(WaitForStart());
            return;   
        }

        if(moveType == MonsterMoveType.Hoover) {
            // Hoover always runs in Circle mode, whatever pathMoveType was serialized.
            pathMoveType = PathFollower.MoveType.Circle;
            path.SetRandomStartPoint();
        }

        if(moveType == MonsterMoveType.Normal) {
            path.StartMove(pathMoveType);
        }
        else if(moveType == MonsterMoveType.Hoover) {
            path.StartMove(pathMoveType);
        }
    }

    public void OnResume()
    {
    }

    public void OnUpdate() {
        // When the counter drops below zero it is refilled before changeMood runs, so exactly one
        // mood fires per expiry.
        moodCounter -= Time.smoothDeltaTime;

        if(moodCounter < 0) {
            updateTimer();
            changeMood();
        }

        if(moveType == MonsterMoveType.Normal) {
            path.Move(moveTransform);
        }
        else if(moveType == MonsterMoveType.Hoover) {
            path.MoveCircular(moveTransform);
        }

        // Ground collision
        if(moveType == MonsterMoveType.Walk) {
            // Walk takes the next path position without applying it. A ray is cast down up to 100
            // units from that point against GroundCollision, and the result is placed colliderSize
            // above the hit. For example, a hit at y 2 with colliderSize 0.75 puts the monster at
            // y 2.75. If the ray misses, the position stays unchanged this frame.
            var p = path.Move();

            // Turns the layer index into a one-bit mask; layer 8, for example, gives 256.
            int layerMask = 1 << LayerMask.NameToLayer("GroundCollision");
            RaycastHit hit;

            if (Physics.Raycast(p, Vector3.down, out hit, 100.0f, layerMask)) {
                moveTransform.position = hit.point + Vector3.up * colliderSize;
            }

            // Draws the ray in the Scene view for debugging only.
            Debug.DrawLine(p, p + Vector3.down * 100, Color.red);
        }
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
