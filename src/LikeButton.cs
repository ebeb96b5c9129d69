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
    /// Each click toggles the buttons: the first enables them, the next disables them again.
    /// </summary>
    public void OnClicked() {
        if (expanded) {
            SetButtonsEnabled(false);
        }
        else {
            SetButtonsEnabled(true);
        }
        expanded = !expanded;
    }
	

}
