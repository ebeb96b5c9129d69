/*
 * Each time the object is enabled, the text is set to a localized level label built from the fun
 * park number or the selected world and level id.
 */
using UnityEngine;

public class LevelTextDisplay : MonoBehaviour 
{
	private SpriteText txt;
	
	void Awake()
	{
		txt = GetComponent<SpriteText>();
	}
	
	void OnEnable()
	{
		if(txt != null)
		{
			if(Application.loadedLevelName.ToLower().Contains("funpark"))
			{
				// For a scene named "funpark_4", split[1] is "4", so id is 4.
				string[] split = Application.loadedLevelName.Split("_"[0]);
				
				int id = int.Parse(split[1]);
				
				txt.Text = string.Format(Localization.GetLocalizedPhrase("LEVEL_ID_DISPLAY"), Localization.GetLocalizedPhrase("Funpark"), id);
			}
			else
			{
				txt.Text = string.Format(Localization.GetLocalizedPhrase("LEVEL_ID_DISPLAY"), Localization.GetLocalizedPhrase(GameSave.Instance.SelectedWorld.Name), (GameSave.Instance.SelectedLevel.LevelId));
			}
		}
	}
}
