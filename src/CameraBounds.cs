/*
 * Sizes the level camera for one of three world sizes and supplies a rectangle centred on this
 * object. Awake publishes the size statically, where Fan reads it. It then starts a coroutine that
 * waits for the main camera, sets its orthographic size, places it over this object and copies the
 * Y limits into its CameraMover.
 */
using UnityEngine;
using System.Collections;

public class CameraBounds : MonoBehaviour {
	
	public static WorldSize CurrentWorldSize{get; private set;}
	
	[HideInInspector]
	public WorldSize currentSize = WorldSize.Small;
	
	float ratioPhone = .66f;
	float ratioPad = .75f;
	
	float rectOutside = 1.3f;
	float rectInside = .7f;
	
	public float maxY = 100f;
	public float minY = 50f;
	
	[HideInInspector]
	public bool isSet = false;
	
	public enum WorldSize
	{
		Small,
		Medium,
		Big,
	}
	
	void Awake()
	{
		CurrentWorldSize = currentSize;
		
		StartCoroutine(SetCameraSize());
	}
	
	IEnumerator SetCameraSize()
	{
		// Polls each frame until a main camera named "Camera Main" exists; isSet turns true only
		// after the setup below has run.
		while(Camera.main == null || Camera.main.name != "Camera Main")
			yield return null;
		
		Camera.main.orthographicSize = cameraFOV;
		
		Camera.main.transform.position = transform.position + new Vector3(0f, 0f, -40f);
		
		CameraMover mover = Camera.main.GetComponent<CameraMover>();
		mover.maxY = maxY;
		mover.minY = minY;
		
		isSet = true;
	}
	
	public float DisplaySizeIphone()
	{
		return GetCurrentSize();
	}
	
	public float DisplaySizeIPad()
	{
		// The iPad width is 90% of the phone width, e.g. 121.5 instead of 135 for Medium.
		return GetCurrentSize() * 0.9f;
    }
	
	public float GetCurrentSize()
	{
		switch(currentSize)
		{
			case WorldSize.Small:
				return 90f;
			case WorldSize.Medium:
				return 135f;
			case WorldSize.Big:
				return 180f;
		}
		
		return 0f;
	}
	
	public float cameraFOV
	{
		get
		{
			switch(currentSize)
			{
				case WorldSize.Small:
					return 30f;
				case WorldSize.Medium:
					return 45f;
				case WorldSize.Big:
					return 60f;
			}
			
			return 0f;
		}
	}
	
	public Rect GetBounds()
	{
		float ratioOfScreens = 1f * Screen.width / Screen.height;
		float idealRatio = 4f / 3f;
		
		// Only an exact 4:3 aspect takes the pad branch; every other aspect uses the phone ratio.
		if(ratioOfScreens == idealRatio)
		{
			// Ipads
			
			float width = (DisplaySizeIPad() * rectOutside - DisplaySizeIPad());
			float height = (DisplaySizeIPad() * ratioPad * rectOutside - DisplaySizeIPad() * ratioPad);
			
			return new Rect(transform.position.x - width / 2f, transform.position.y - height / 2f, width, height);
		}
		else
		{
			// Iphones
			
			float width = (DisplaySizeIphone() * rectOutside - DisplaySizeIphone());
			float height = (DisplaySizeIphone() * ratioPhone * rectOutside - DisplaySizeIphone() * ratioPhone);
			
			// The rect is the margin beyond the display, 30% of it, centred on this object: a
			// Small phone gets 90 × 0.3 = 27 wide and 59.4 × 0.3 = 17.82 high.
			return new Rect(transform.position.x - width / 2f, transform.position.y - height / 2f, width, height);
		}
	}
	
	void OnDrawGizmos()
	{
		Gizmos.color = Color.green;
		
		// Green outlines the phone and pad display areas, and red outlines the same areas enlarged
		// by rectOutside.
		Gizmos.DrawWireCube(transform.position, new Vector3(DisplaySizeIphone(), DisplaySizeIphone() * ratioPhone, 100f));
		Gizmos.DrawWireCube(transform.position, new Vector3(DisplaySizeIPad(), DisplaySizeIPad() * ratioPad, 100f));
		
		Gizmos.color = Color.red;
		
		Gizmos.DrawWireCube(transform.position, new Vector3(DisplaySizeIphone() * rectOutside, DisplaySizeIphone() * rectOutside * ratioPhone, 100f));
		Gizmos.DrawWireCube(transform.position, new Vector3(DisplaySizeIPad() * rectOutside, DisplaySizeIPad() * rectOutside * ratioPad, 100f));
	}
}
