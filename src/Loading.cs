/*
 * Runs the loading scene: it silences music, points its own HUD components at a camera not tagged
 * MainCamera, and then loads the next scene. Awake picks that camera and collects the child text,
 * placement and sprite components, and Update assigns the camera to them again every frame. Start
 * loads the scene stored in PersistantGameData under loadingKey and clears the key, or falls back
 * to GameSave's current level when no scene is stored.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Loading.
/// </summary>
public class Loading : MonoBehaviour {

	/// <summary>
	/// Other screens store the target scene under this key before loading this scene, as
	/// PauseScreen does.
	/// </summary>
	public static string loadingKey = "SCENE_TO_LOAD";
	
	private Camera hudCam;
	private List<SpriteText> listText;
	private List<EZScreenPlacement> listScreen;
	private List<SimpleSprite> listSprite;
	
	private void Awake() 
	{
		MusicPlayer.Instance.Silence();
        Camera [] cams = FindObjectsOfType (typeof(Camera)) as Camera [];
    
        hudCam = null;
        
        // If several cameras are not tagged MainCamera, the last one found is used.
        foreach (Camera cam in cams) {
            if(cam.tag != "MainCamera") {
                this.hudCam = cam;
            } 
        }
       
        
        if(this.hudCam != null)
        {
        	listText = new List<SpriteText>();
        	listScreen = new List<EZScreenPlacement>();
        	listSprite = new List<SimpleSprite>();
        	
        	foreach(SpriteText text in this.GetComponentsInChildren<SpriteText>()) 
        	{
        		text.RenderCamera = hudCam;
				listText.Add(text);
			}
			
			foreach(EZScreenPlacement placement in this.GetComponentsInChildren<EZScreenPlacement>()) 
			{
				placement.renderCamera = hudCam;
				listScreen.Add(placement);
			}
			
			foreach(SimpleSprite simpleSprite in this.GetComponentsInChildren<SimpleSprite>()) 
			{
				simpleSprite.RenderCamera = hudCam;
				listSprite.Add(simpleSprite);
			}
        }
        
        // Only direct children move to the hud layer; deeper descendants keep their layer.
        foreach(Transform child in this.transform) 
        {
        	child.gameObject.layer = LayerMask.NameToLayer("hud");
        }
        
        if(UIPanelManager.instance != null)
        {
        	UIPanelManager.instance.Dismiss();	
        }
	}
	
	private void Start()
	{
		string scene;
		if(PersistantGameData.Instance.GetValue( loadingKey, out scene ) )
		{
			// The key is removed before loading, so a later visit to this scene does not reuse the
			// old target.
			PersistantGameData.Instance.RemoveValue( loadingKey );
			Application.LoadLevel( SceneHelper.GetCorrectScene(scene));
		}
		else 
		{
			GameSave.Instance.LoadCurrentLevel();
		}
	}
	
	private void Update()
    {
    	// The three lists exist only when a HUD camera was found, and this check guards that case.
    	if(this.hudCam)
        {
        	if(listText.Count > 0) 
        	{
        		foreach(SpriteText text in this.listText)
        		{
        			text.RenderCamera = hudCam;
        		}
        	}
        	if(listScreen.Count > 0) 
        	{
        		foreach(EZScreenPlacement placement in this.listScreen )
        		{
        			placement.RenderCamera = hudCam;
        		}	
        	}
        	if( listSprite.Count > 0 ) 
        	{
        		foreach( SimpleSprite sprite in this.listSprite )
        		{
        			sprite.RenderCamera = hudCam;
        		}
        	}
        }
    }
}
