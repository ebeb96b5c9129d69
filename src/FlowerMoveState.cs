/*
 * Moves a flower along a path each frame. Awake builds a PathFollower: for Hoover, a two-point
 * vertical path circled from a random start; for Walk, the child TweenPath. Update advances it
 * and, for Walk, snaps the flower onto the ground below.
 */
using UnityEngine;

public class FlowerMoveState : MonoBehaviour
{
	[HideInInspector]
	public MonsterMoveType moveType;

    [HideInInspector]
    public PathFollower.MoveType pathMoveType = PathFollower.MoveType.Circle;

    public float moveSpeedModifier = 5f;

    private FlowerPickup flower;
	private PathFollower path;
	private TweenPath tween;
	private float moodCounter = 0;
	private float colliderSize;
    private Transform moveTransform;

	void Awake()
	{
        tween = GetComponentInChildren<TweenPath>();
		flower = GetComponent<FlowerPickup>();
        moveTransform = flower.transform;
		// Half the collider height, added to the ground hit point so the flower rests on the
		// surface instead of sinking into it.
		colliderSize = flower.GetComponent<Collider>().bounds.size.y * 0.5f;

		if( moveType == MonsterMoveType.Hoover )
			path = new PathFollower(moveTransform, new SimplePath(new Vector3[] { transform.position, transform.position + Vector3.up }), 0, 3.522535f);
		else
            path = new PathFollower(moveTransform, tween, 0, moveSpeedModifier);

		if( moveType == MonsterMoveType.Hoover ) {
		    pathMoveType = PathFollower.MoveType.Circle;
		    path.StartMove(pathMoveType);
		    path.SetRandomStartPoint();
        } else
			if( moveType == MonsterMoveType.Walk ) {
				path.StartMove(pathMoveType);
        }
	}
	
	void Start ()
	{
	}
	
	void Update ()
	{
		if( moveType == MonsterMoveType.Walk )
			path.Move( moveTransform );
		else if( moveType == MonsterMoveType.Hoover )
			path.MoveCircular( moveTransform );

		// Ensure cube is above ground
		if( moveType == MonsterMoveType.Walk )
		{
			var pos = path.Move();
			var layerMask = 1 << LayerMask.NameToLayer("GroundCollision");
			RaycastHit hit;
			// Casts 100 units down against the GroundCollision layer only; with no ground in range
			// the path position is kept.
			if( Physics.Raycast( pos, Vector3.down, out hit, 100, layerMask ) )
			{
				moveTransform.position = hit.point + Vector3.up * colliderSize;
			}
			Debug.DrawLine( pos, pos + Vector3.down * 100, Color.red );
		}
	}
}
