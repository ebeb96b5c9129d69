/*
 * Moves this object to per-device coordinates when the screen exactly matches one of three fixed
 * resolutions, one frame after Awake. The values go into the sibling EZScreenPlacement's screen
 * position, which is then reapplied, or straight into the world position when
 * useDefaultInsteadOfEzScreen is set.
 */
using UnityEngine;
using System;
using System.Collections;

public class EZScreenDeviceFix : MonoBehaviour
{
    [Serializable()]
    public class DeviceCustomSize
    {
        public float x;
        public float y;
    }

    public bool useDefaultInsteadOfEzScreen;
    public DeviceCustomSize device3Gs;
    public DeviceCustomSize device4;
    public DeviceCustomSize deviceiPad;
	
	void Awake () 
	{
		StartCoroutine(fix());        
	}

    IEnumerator fix() {
        // Resumes next frame, so Start methods of objects already in the scene have run first.
        yield return null;
        DeviceCustomSize settings = null;

        if (Screen.width == 480 && Screen.height == 320)
        {
            settings = device3Gs;
        }
        else if (Screen.width == 960 && Screen.height == 640)
        {
            settings = device4;
        }
        else if (Screen.width == 1024 && Screen.height == 768)
        {
            settings = deviceiPad;
        }

        if (settings != null)
        {
        	EZScreenPlacement item = GetComponent<EZScreenPlacement>();
            if (item && !useDefaultInsteadOfEzScreen)
            {
                // A zero means keep the current coordinate, so exactly 0 can't be set through
                // these fields.
                if (settings.x != 0f) item.screenPos.x = settings.x;
                if (settings.y != 0f) item.screenPos.y = settings.y;
                item.PositionOnScreen();
            }
            else if (useDefaultInsteadOfEzScreen)
            {
                Vector3 move = gameObject.transform.position;
                if (settings.x != 0f) move.x = settings.x;
                if (settings.y != 0f) move.y = settings.y;
                gameObject.transform.position = move;
            }
        }
        
    }
}
