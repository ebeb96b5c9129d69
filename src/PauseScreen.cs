/*
 * When Escape is pressed, clears the current level, stores the main menu as the scene to load and
 * adds the Loading scene on top of the current one.
 */
using UnityEngine;

/// <summary>
/// Pause screen.
/// </summary>
public class PauseScreen : MonoBehaviour
{
	
	private void Update()
	{
		if(Input.GetKeyDown( KeyCode.Escape) )
		{
			PersistantGameData.Instance.SetValue("CURRENT_LEVEL",string.Empty);
			PersistantGameData.Instance.SetValue( Loading.loadingKey , SceneHelper.GetCorrectScene("MainMenu") );
			Application.LoadLevelAdditive( SceneHelper.GetCorrectScene("Loading") );
		}
	}
}
