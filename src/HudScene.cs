/*
 * Lets the HUD scene join a scene that already has a camera and a UI manager: its camera gives up
 * its tag and is added to the existing UIManager, and its own manager is removed.
 */
using UnityEngine;

public class HudScene : MonoBehaviour 
{
	public Camera hudCamera;
	public UIManager hudManager;
	
	// Use this for initialization
	void Awake () 
	{
		Camera[] cameras = (Camera[])FindObjectsOfType(typeof(Camera));
		if(cameras.Length > 1 && hudCamera != null)
		{
			hudCamera.tag = "Untagged";
		}
		UIManager[] managers = (UIManager[])FindObjectsOfType(typeof(UIManager));
		if(managers.Length > 1)
		{
			// The hud layer bit is added to the mask of the second registered UI camera.
			UIManager.instance.AddCamera(hudCamera, LayerMask.NameToLayer("hud"), 1000.0f, 1);
			EZCameraSettings s = UIManager.instance.uiCameras[1];
			s.mask |= 1 << LayerMask.NameToLayer("hud");

			DestroyImmediate(hudManager);
		}
	}
	
	void OnSceneLoaded()
	{
		Debug.Log("HudScene: Scene is loaded");
	}
}
