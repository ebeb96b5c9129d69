/*
 * On start, each child UIButton is set to the disabled state with even odds, because
 * Random.Range(0, 2) returns 0 or 1.
 */
using UnityEngine;

public class RateButton : MonoBehaviour {

    void Start() {
        UIButton[] likeImages = GetComponentsInChildren<UIButton>();
        foreach (UIButton  b in likeImages) {
            if (Random.Range(0, 2) == 0) {
                b.SetControlState(UIButton.CONTROL_STATE.DISABLED);
            }
        }
    }
}
