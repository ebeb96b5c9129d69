/*
 * Fills a text component with the localized phrase for phraseKey, using a SpriteText if there is
 * one and the built-in guiText otherwise. It refreshes the text whenever localization fires.
 */
using UnityEngine;

public class GuiTextLocalizer : MonoBehaviour
{
	public string phraseKey = string.Empty;
	private SpriteText text;
	private bool isComplete = false;

	private void Awake()
	{
	    if (isComplete)
		{
			return;
		}
		setupText();
	}

	private void setupText()
	{
		text = GetComponent<SpriteText>();
        // For Japanese, the SpriteText gets slightly wider line spacing.
        if (text != null && Localization.CurrentLanguage == "jp")
        {
            text.lineSpacing = 1.1f;
        }
        if (text != null)
		{
			if (Localization.isReady)
			{
				OnLocalized();
			}
			// Subscribing after the immediate call keeps the text in step with later language
			// changes. OnDestroy removes both possible handlers.
			Localization.OnLocalized += OnLocalized;
		}
		else if (guiText != null)
		{
			if (Localization.isReady)
			{
				OnGuiTextLocalized();
			}
			Localization.OnLocalized += OnGuiTextLocalized;
		}
	}

	private void OnDestroy()
	{
		Localization.OnLocalized -= OnGuiTextLocalized;
		Localization.OnLocalized -= OnLocalized;
	}

	private void OnLocalized()
	{
		if (text != null)
		{
			text.Text = Localization.GetLocalizedPhrase(phraseKey);
            text.UpdateMesh(false);

        }
        
	}

	private void OnGuiTextLocalized()
	{
		guiText.text = Localization.GetLocalizedPhrase(phraseKey);
	}
}
