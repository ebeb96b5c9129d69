/*
 * A plain state object, built for each move, that walks a pebble to a target slot after a delay.
 * Each update past the delay, it moves toward the target at a fixed speed and snaps the pebble
 * onto the ground below, tilting it to the surface. Within 0.5 units of the target, it snaps there
 * and switches the machine to idle, then on to waitToAttack when flagged.
 */
using UnityEngine;

public class PebbleMoveUpInLineState : IState
{
    float delayTimer = 0;
    float _delay;

    float moveSpeed = 6f;
    
    Vector3 _moveToPosition = Vector3.zero;
    Vector3 moveDirection = Vector3.zero;

    bool _nextStateIsAttack;

    Transform _transform;
    StateMachine _stateMachine;
    Pebble pebble;

    protected PackedSprite sprite;
    protected string animation = "Walk";

    public PebbleMoveUpInLineState(StateMachine stateMachine, Transform transform, Vector3 nextPosition, bool nextStateIsAttack, float delay) {
        _nextStateIsAttack = nextStateIsAttack;
        // The target keeps the pebble's current z.
        _moveToPosition = new Vector3(nextPosition.x, nextPosition.y, transform.position.z);
        _transform = transform;
        _stateMachine = stateMachine;
        _delay = delay;

        pebble = transform.GetComponent<Pebble>();
        sprite = transform.GetComponent<PackedSprite>();
    }

    public void OnEnter() {
        _transform.collider.enabled = false;
        sprite.PlayAnim(animation);

        SetupState();
    }

    public void OnResume() {
        _transform.collider.enabled = false;
        SetupState();
    }

    private void SetupState() {
        _transform.collider.enabled = false;
        // The heading is computed once at entry and on resume. Ground snapping can shift the
        // position later, but the pebble keeps this straight heading.
        moveDirection = (_moveToPosition - _transform.position).normalized;
    }

    public void OnUpdate() {
        // The delay and the movement both use smoothed frame time.
        delayTimer += Time.smoothDeltaTime;

        if(delayTimer > _delay) {
            _transform.Translate(moveDirection * moveSpeed * Time.smoothDeltaTime, Space.World);
        
            // At 6 units per second and 60 frames per second, one step is 0.1 units, well inside
            // the 0.5 arrival radius, so the pebble cannot step past the target unnoticed.
            if(Vector3.Distance(_transform.position, _moveToPosition) < 0.5f) {
                _transform.position = new Vector3(_moveToPosition.x, _moveToPosition.y, _transform.position.z);

                if(_nextStateIsAttack) {
                    _stateMachine.SetState(pebble.idle);
                    _stateMachine.SetState(pebble.waitToAttack);
                }
                else {
                    _stateMachine.SetState(pebble.idle);
                }
            }

            int layerMask = 1 << LayerMask.NameToLayer("GroundCollision");
            RaycastHit hit;
            
            // Casts down 100 units from 1 unit above the pebble and places it on the hit with z
            // fixed at -4. OtherObject ground tilts it to the normal; any other ground uses the
            // inverse of the hit transform's forward axis.
            if (Physics.Raycast(_transform.position + Vector3.up * 1f, Vector3.down, out hit, 100.0f, layerMask)) {
                _transform.position = new Vector3(hit.point.x, hit.point.y, -4);

                if (hit.transform.CompareTag("OtherObject")) {
                    _transform.up = hit.normal;
                }
                else {
                    _transform.up = -hit.transform.forward;
                }
            }
        }
    }

    public void OnFixedUpdate() {
    }

    public void OnSuspend() {
    }

    public void OnExit() {
    }
}
