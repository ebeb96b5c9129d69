/*
 * Builds a hinged physical bridge from this object's position to endPos. Rebuild clears old
 * children and creates a kinematic start anchor. It then chains numSegments copies of the obj
 * prefab with hinge joints and pins the chain to a kinematic end body. BuildSegment advances the
 * shared startRigidBody reference, so each new piece hinges to the one before it.
 */
using UnityEngine;

public class Bridge : PhysicsRestable
{
	public GameObject obj;

	[HideInInspector]
	public BridgeType bridgeType;
	
	public Vector3 endPos = Vector3.right;
	
	public int numSegments = 5;
	public float segmentOffset = 2f;
	
	public float scale = 1f;
	
	// Use this for initialization
	void Start ()
	{
		PlaceObjects();
	}
	
	public void Rebuild()
	{
		Bridge bridge = this;
		
		// DestroyImmediate lowers the child count at once; with deferred destruction this loop
		// would never end.
		while (bridge.transform.childCount > 0)
		{
			DestroyImmediate(bridge.transform.GetChild(0).gameObject);
		}
		
		Vector3 direction = (bridge.endPos - bridge.transform.position);
		direction.Normalize();
		
		// Example: the bridge at the origin, endPos (10,0,0) and 5 segments give 2 units per
		// segment. Segments sit at x = 2, 4, 6, 8 and 10, and END sits at x = 12.
		float distancePerSegment = Vector3.Distance(bridge.transform.position, bridge.endPos) / bridge.numSegments;
		
		GameObject start = new GameObject("_START");
		start.layer = LayerMask.NameToLayer("BridgeCollision");
		Rigidbody startRigidBody = start.AddComponent<Rigidbody>();
		// Freezing Z position and X/Y rotation keeps the body in the XY plane, turning only about
		// Z to match the hinge axis.
		startRigidBody.constraints = RigidbodyConstraints.FreezePositionZ | RigidbodyConstraints.FreezeRotationX | RigidbodyConstraints.FreezeRotationY;
		startRigidBody.isKinematic = true;
		start.transform.parent = bridge.transform;
		
		start.transform.position = bridge.transform.position;
		start.transform.LookAt(bridge.endPos);
		
		for(int i = 0; i < bridge.numSegments; i++)
		{
			BuildSegment(bridge, "SEGMENT_" + i, ref startRigidBody, bridge.transform.position + direction * distancePerSegment * (i+1));
		}
		
		GameObject end = new GameObject("END");
		end.layer = LayerMask.NameToLayer("BridgeCollision");
		Rigidbody endRigidBody = end.AddComponent<Rigidbody>();
		endRigidBody.isKinematic = true;
		end.transform.parent = bridge.transform;
		
		end.transform.position = bridge.endPos + direction * distancePerSegment;
		
		
		HingeJoint hinge = end.AddComponent<HingeJoint>();
		hinge.connectedBody = startRigidBody;
		hinge.axis = Vector3.forward;
		
		end.rigidbody.constraints = RigidbodyConstraints.FreezePositionZ | RigidbodyConstraints.FreezeRotationX | RigidbodyConstraints.FreezeRotationY;
	}
	
	/// <summary>
	/// The obj prefab needs a collider and a Rigidbody, since both are read here. startRigidBody is
	/// passed by ref and leaves pointing at this segment for the next one.
	/// </summary>
	void BuildSegment(Bridge bridge, string name, ref Rigidbody startRigidBody, Vector3 position)
	{
		GameObject instance = Instantiate(bridge.obj) as GameObject;
		instance.name = name;
		
		instance.transform.parent = bridge.transform;
		instance.transform.position = position;
		instance.transform.right = (bridge.endPos - bridge.transform.position).normalized;
		instance.transform.localScale = new Vector3(bridge.scale, bridge.scale, bridge.scale);
		instance.transform.rotation = new Quaternion(instance.transform.rotation.x, 0f, instance.transform.rotation.z, instance.transform.rotation.w);
		instance.layer = LayerMask.NameToLayer("BridgeCollision");
		
		HingeJoint hinge = instance.AddComponent<HingeJoint>();
		hinge.connectedBody = startRigidBody;
		hinge.axis = Vector3.forward;
		// Anchoring at minus half the collider width puts the pivot on the segment's edge facing
		// the previous body.
		hinge.anchor = new Vector3(-instance.collider.bounds.size.x / 2.0f, 0, 0);
		
		startRigidBody = instance.rigidbody;
		startRigidBody.constraints = RigidbodyConstraints.FreezePositionZ | RigidbodyConstraints.FreezeRotationX | RigidbodyConstraints.FreezeRotationY;
		startRigidBody.mass = 20f;
		startRigidBody.drag = 10f;
	}
	
	public enum BridgeType
	{
		Wood1,
		Wood2,
		Wood3,
		Chain
	}
}
