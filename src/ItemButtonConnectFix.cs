/*
 * On start, points this object's UIButton at the scene's MenuController, so the button's
 * configured method is invoked on that controller.
 */
using UnityEngine;

public class ItemButtonConnectFix : MonoBehaviour {

	// Use this for initialization
	void Start () {
        MenuController menu = FindObjectOfType(typeof(MenuController)) as MenuController;
        UIButton button = GetComponent<UIButton>();
        button.scriptWithMethodToInvoke = menu;
	}
}
