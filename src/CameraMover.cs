/*
 * Scrolls the camera vertically with one-finger drags and eases it toward a target position every
 * frame. SetCameraData stores bounds and builds a list of snap points. OnReset puts the target
 * back where Awake found the camera.
 */
using UnityEngine;
using System.Collections.Generic;

public class CameraMover : MonoBehaviour {

    public float maxY = 100f;
	public float minY = 50f;
	
	Camera cameraActive;
	
	Vector2 actualPosition = Vector2.zero;
	
	Vector2 initialActualPosition = Vector2.zero;

	Vector2 startDragPosition;
	Vector2 startPosition = Vector2.zero;
	
	public bool enableMove = true;
	
	Vector3 velocity = Vector3.zero;
	
	[HideInInspector]
	public List<Vector2> snappings = new List<Vector2>();
	
	Rect borderCamera;
	
	float swipeEase = 5.5f;
    
    public TemplateDelegate<CameraMover> onMove;

	void Awake()
	{
		cameraActive = GetComponent<Camera>();
		
		actualPosition = initialActualPosition = new Vector2(cameraActive.transform.position.x, cameraActive.transform.position.y);
	}
	
	public void OnReset()
	{
		actualPosition = initialActualPosition;
		
		// Re-enables this component, which CameraShake disables while shaking.
		enabled = true;
	}
	
	public void SetCameraData(Rect bounds, Transform start, SpawnPoint[] snaps)
	{
		borderCamera = bounds;
		
		snappings.Clear();
		
		foreach(SpawnPoint spawnPoint in snaps)
		{
			// Spawn points are clamped into the bounds; the start position is appended last
			// without clamping.
			snappings.Add(new Vector2(Mathf.Clamp(spawnPoint.transform.position.x, borderCamera.xMin, borderCamera.xMax),
				                      Mathf.Clamp(spawnPoint.transform.position.y, borderCamera.yMin, borderCamera.yMax)));
		}
		
		startPosition = new Vector2(start.position.x, start.position.y);
		
		snappings.Add(startPosition);
	}
	
	void Update()
	{
		float actualInerty = 0f;

		if((Input.touchCount == 1 && enableMove))
		{
			Touch oneFinger = Input.GetTouch(0);
			
			// A zero start position counts as "no drag yet"; it is cleared when the finger lifts,
			// so each drag measures from its own first touch.
			if(startDragPosition == Vector2.zero)
			{
				startDragPosition = oneFinger.position;
			}
			
			float dist = Vector2.Distance(startDragPosition, oneFinger.position);
			
			// A drag moves the camera only after the finger is more than 40 pixels from where it
			// started, so small touches do not scroll.
			if(oneFinger.deltaPosition != Vector2.zero && dist > 40f)
			{
				// Dragging the finger up 11 pixels in a frame lowers the target y by 2 (11 / 5.5).
				// The target is then clamped to minY..maxY.
				actualInerty = -oneFinger.deltaPosition.y / swipeEase;
				actualPosition.y = Mathf.Clamp(actualPosition.y + actualInerty, minY, maxY);
				
				if(onMove != null)
				{
					onMove(this);
				}
			}
			
		}
		else if(Input.touchCount == 0)
		{
			startDragPosition = Vector2.zero;
		}
		
		// The target x never changes here and z is held at -100; SmoothDamp closes in over about
		// 0.05 seconds.
		cameraActive.transform.position = Vector3.SmoothDamp(cameraActive.transform.position, 
		                                                     new Vector3(actualPosition.x, 
		                                                         		 actualPosition.y, -100f), ref velocity, .05f);
	}
}
