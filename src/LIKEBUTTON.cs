using UnityEngine;

public class LikeButton : MonoBehaviour {

    private bool expanded = false;
    private UIButton[] buttons;

	// Use this for initialization
	void Awake () {
        buttons = GetComponentsInChildren<UIButton>();
        SetButtonsEnabled(false);
	}

    private void SetButtonsEnabled(bool enabled) {
        foreach (UIButton button in buttons) {
            button.enabled = enabled;
        }
    }

    /// <summary>
    /// expanded is never changed in this class, so clicking always enables the buttons.
    /// </summary>
    public void OnClicked() {
        if (expanded) {
            SetButtonsEnabled(false);
        }
        else {
            SetButtonsEnabled(true);
        }
    }
	

}
