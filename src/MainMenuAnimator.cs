/*
 * Animates the start screen in every time it is enabled. First the pop-up buttons, the play button
 * and the logo are hidden. Then three coroutines reveal each of them after its own delay and slide
 * it down into place from above with iTween. Pop-ups appear one after another, deltaTimePopups
 * apart. Disabling hides everything again, so the next enable replays the whole sequence.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class MainMenuAnimator : MonoBehaviour {

    public float playButtonAnimTime = 0;
    public float playButtonDelay = 0;
    public float logoAnimTime = 0;
    public float logoAnimDelay = 0;

    public GameObject playButton;
    public GameObject logoObject;

    public List<GameObject> popUpAnimations;

    public float popupDelay = 1;
    public float popupAnimTime = 0.5f;
    public float deltaTimePopups = 0.2f; // slide in speed

    void OnEnable() {
        HideAll();
        StartAnimations();
        // WaitForSeconds runs on scaled time, so with a time scale of 0 none of the reveals would
        // happen.
        Time.timeScale = 1;
    }

    void OnDisable() {
        HideAll();
    }

    private void HideAll() {
        foreach (GameObject go in popUpAnimations) {
            if (go != null) {
                go.GetComponent<UIButton>().Hide(true);
            }
        }
        if (playButton != null) {
            playButton.GetComponent<UIBtnChangePanel>().Hide(true);
        }
        if (logoObject != null) {
            logoObject.GetComponent<PackedSprite>().Hide(true);
        }
    }

    private void StartAnimations() {
        StartCoroutine(DoPopupAnimation());
        StartCoroutine(DoPlayButtonAnimation(playButton));
        StartCoroutine(DoLogoAnimation(logoObject));
    }

    IEnumerator DoLogoAnimation(GameObject go) {
        yield return new WaitForSeconds(logoAnimDelay);

        // Shows every packed sprite and renderer under the logo, not just the root's.
        foreach (PackedSprite sprite in go.GetComponentsInChildren<PackedSprite>()) {
            sprite.Hide(false);
        }

        foreach (Renderer r in go.GetComponentsInChildren<Renderer>()) {
            r.enabled = true;
        }

        // MoveFrom starts the logo 5 units above its current position and moves it back there over
        // logoAnimTime.
        iTween.MoveFrom(go, go.transform.position + Vector3.up * 5, logoAnimTime);
    }

    IEnumerator DoPlayButtonAnimation(GameObject go) {
        yield return new WaitForSeconds(playButtonDelay);

        UIBtnChangePanel button = go.GetComponent<UIBtnChangePanel>();
        button.Hide(false);
        // Starts the play button 2 units higher and slides it back over playButtonAnimTime.
        iTween.MoveFrom(go, go.transform.position + Vector3.up * 2, playButtonAnimTime);
    }

    IEnumerator DoPopupAnimation() {
        yield return new WaitForSeconds(popupDelay);

        for (int i = 0; i < popUpAnimations.Count; i++) {
            // Null entries are skipped without the wait, so gaps in the list do not slow the
            // sequence.
            if (popUpAnimations[i] != null) {
                UIButton button = popUpAnimations[i].GetComponent<UIButton>();
                button.Hide(false);
                button.renderer.enabled = true; // show glow
                iTween.MoveFrom(popUpAnimations[i], popUpAnimations[i].transform.position + Vector3.up * 2, popupAnimTime);
                yield return new WaitForSeconds(deltaTimePopups);
            }
        }
    }

}
