/*
 * When enabled, fills its text with a random one of five localized tutorial phrases and uses wider
 * line spacing for Japanese.
 */
using UnityEngine;

/// <summary>
/// Tutorial text.
/// </summary>
public class TutorialText : MonoBehaviour 
{
	private SpriteText text;
	private const string TutorialKey = "PAUSE_TUTORIAL_";
	private int numTutorialTexts = 5;
	
	private void Awake()
	{
		this.text = GetComponent<SpriteText>();
	}
	
	private void OnEnable()
	{
		if(this.text!=null)
		{
			if(Localization.CurrentLanguage=="jp")
			{
				this.text.lineSpacing=1.1f;
			}
			// The int Random.Range excludes its upper bound, so the keys run from PAUSE_TUTORIAL_0
			// to PAUSE_TUTORIAL_4.
			this.text.Text = Localization.GetLocalizedPhrase(TutorialKey + Random.Range(0, numTutorialTexts).ToString());
		}
	}
}
