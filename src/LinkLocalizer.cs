/*
 * Sets the URL of a UIBtnWWW button on this object to the localized phrase for linkKey. It does
 * this at once if localization is ready, and again on each later localization event.
 */
using UnityEngine;

public class LinkLocalizer : MonoBehaviour
{
	public string linkKey = string.Empty;
	private UIBtnWWW button;


	private void Awake()
	{
	    Setup();
	}

	private void Setup()
	{
        button = GetComponent<UIBtnWWW>();

		if (button != null)
		{
			if (Localization.isReady)
			{
				OnLocalized();
			}
			Localization.OnLocalized += OnLocalized;
		}
	}

	private void OnDestroy()
	{
		Localization.OnLocalized -= OnLocalized;
	}

	private void OnLocalized()
	{
		if (button != null)
		{
            button.URL = Localization.GetLocalizedPhrase(linkKey);
        }
        
	}
}
