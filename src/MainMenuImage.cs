/*
 * Scales this object once at start: to 0.49 on a screen of exactly 480x320, to 2 on screens taller
 * than 1024 pixels, and leaves it unchanged otherwise.
 */
using UnityEngine;

public class MainMenuImage : MonoBehaviour {
    void Start(){
        if(Screen.width == 480 && Screen.height == 320){
            float scale = 0.49f;
            gameObject.transform.localScale = new Vector3(scale, scale, scale);
        }
        else if(Screen.height > 1024){
            float scale = 2.0f;
            gameObject.transform.localScale = new Vector3(scale, scale, scale);
        }
    }
}
