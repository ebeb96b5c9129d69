/*
 * Makes a pupil sprite wander. Each time a random idle timer runs out, it picks a new target
 * within _radius in x and y of its starting local position. Every frame, SmoothDamp eases the
 * sprite toward that target over roughly _moveTime.
 */
using UnityEngine;

public class PupilAnimator : MonoBehaviour {

    public float _minIdleTime = 0.3f;
    public float _maxIdleTime = 1;
    public float _radius = 0.05f;
    public float _moveTime = 0.1f;

    Transform _transform;
    PackedSprite _sprite;

    float _timer;
    Vector3 _initialPosition = Vector3.zero;
    Vector3 _currentMovePoint = Vector3.zero;
    Vector3 _speed = Vector3.zero;

    void Awake() {
        _transform = transform;
        _initialPosition = _transform.localPosition;
        _sprite = GetComponent<PackedSprite>();
    }

    void OnDisable() {
        _sprite.Hide(true);
    }

    private void SetNewMovePoint() {
        _currentMovePoint = _initialPosition + new Vector3(
            (Random.value * 2 - 1) * _radius,
            (Random.value * 2 - 1) * _radius,
            0f);

        // The timer starts at zero, so the first Update picks a target immediately.
        _timer = Random.Range(_minIdleTime, _maxIdleTime);
    }

    void Update() {
        _timer -= Time.smoothDeltaTime;
        if (_timer < 0) {
            SetNewMovePoint();
        }

        _transform.localPosition = Vector3.SmoothDamp(_transform.localPosition, _currentMovePoint, ref _speed, _moveTime);
    }

}
