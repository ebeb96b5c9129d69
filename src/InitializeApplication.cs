/*
 * Start-up for the menu scene. Awake resets the time scale, tidies the start screen's pop-up list
 * and applies the saved volume. If localization is not loaded yet, Awake marks this as a first
 * start, subscribes OnLocalized and loads the current language. The review prompt is only reached
 * on that path, and only once. ResetGameData clears PlayerPrefs and the game save, writes back the
 * language, app type and donate flag it read beforehand, then reloads the splash scene.
 */
using UnityEngine;
using System.Collections;

public class InitializeApplication : MonoBehaviour {

    public UIPanelManager panelMenu;
    public WorldMenu worldMenu;
    public LevelMenu levelMenu;
    public EZScreenPlacement startScreenHolder;
    public MainMenuAnimator startScreenMainAnimator;
    private bool _localFirstTimeStartApplication = false;

    private void Awake() {
        Time.timeScale = 1f;
        StartCoroutine(FixMenu());

        // show localized review popup after localization is done
        if(Localization.isReady){
            OnLocalized();
        }
        else{
            _localFirstTimeStartApplication = true;
            Localization.OnLocalized += OnLocalized;
            changeLanguage(Localization.CurrentLanguage);
        }

        AudioListener.volume = SoundButtonHelper.CurrentVolume;
    }

    IEnumerator FixMenu() {
        // remove unused icons and items
        for (int i = startScreenMainAnimator.popUpAnimations.Count - 1; i >= 0; i--) {
            if (startScreenMainAnimator.popUpAnimations[i] == null) {
                startScreenMainAnimator.popUpAnimations.RemoveAt(i);
            }
            else if (startScreenMainAnimator.popUpAnimations[i].name.Contains("GameCenter")) {
                Destroy(startScreenMainAnimator.popUpAnimations[i]);
                startScreenMainAnimator.popUpAnimations.RemoveAt(i);
            }
            else if (PublishVersion.appType == PublishVersion.VERSION.FREE &&
                startScreenMainAnimator.popUpAnimations[i].name.Contains("Buy")) {
                Destroy(startScreenMainAnimator.popUpAnimations[i]);
                startScreenMainAnimator.popUpAnimations.RemoveAt(i);
            }
        }

        // reorder the remaining icons; cause .Destroy does not destroy gameobjects immediately
        float posX = 0.5f;
        // Lays out the remaining items starting from the last entry, adding 1.55 per item and an
        // extra 0.4 before each Buy item. For example, with [A, Buy, C], C sits at 0.5, Buy at
        // 2.45 and A at 4.0.
        for (int i = startScreenMainAnimator.popUpAnimations.Count - 1; i >= 0; i--) {
            Vector3 pos = startScreenMainAnimator.popUpAnimations[i].transform.localPosition;

            if (startScreenMainAnimator.popUpAnimations[i].name.Contains("Buy")) {
                posX += 0.4f;
            }

            pos.x = posX;

            startScreenMainAnimator.popUpAnimations[i].transform.localPosition = pos;
            posX += 1.55f;
        }

        // Waits a frame so the Destroy calls above have taken effect before the holder is placed.
        // The x offset is 5 on screens narrower than 500 pixels and 20 otherwise.
        yield return null;
        startScreenHolder.screenPos.x = Screen.width < 500 ? 5 : 20;
        startScreenHolder.PositionOnScreen();
    }

    /// <summary>
    /// Removes the handler from the static event so it holds no reference to this destroyed
    /// component.
    /// </summary>
    void OnDestroy() {
        // unsubscribe from OnLocalized
        Localization.OnLocalized -= OnLocalized;
    }

    void OnLocalized(){
        // ask for review after localization is done
        if(_localFirstTimeStartApplication){
            // Clears the flag before prompting, so a later OnLocalized event does not ask for a
            // review again.
            _localFirstTimeStartApplication = false;
            EtceteraAndroid.askForReview(5, 50, 50,
                Localization.GetLocalizedPhrase("REVIEW_TITLE"),
                Localization.GetLocalizedPhrase("REVIEW_MESSAGE"),
                false);
        }
    }

    public void changeLanguage(string language){
        Localization.CurrentLanguage = language;
        Localization.LoadLanguage(Localization.CurrentLanguage);
    }

    public void ResetGameData() {
        Debug.Log("Reset game");

        string language = Localization.CurrentLanguage;
        // These values are read before DeleteAll so they can be written back afterwards.
        string apptype = PlayerPrefs.GetString("APP_TYPE");

        // donate button fix
        int unlockFreemiumDonate = PlayerPrefs.GetInt("UNLOCKED_FREEMIUM_DONATE");


        PlayerPrefs.DeleteAll();
        GameSave.Instance.Reset();

        GameBuyAPI.Instance.isStoreUnlockLevelsBought = false;
        // UNLOCKED_FREEMIUM becomes 1 only when the saved app type was exactly GAME.
        PlayerPrefs.SetInt("UNLOCKED_FREEMIUM", (apptype == "GAME") ? 1 : 0);
        PlayerPrefs.SetInt("UNLOCKED_FREEMIUM_DONATE", unlockFreemiumDonate); // donate button fix
        PlayerPrefs.SetInt("UNLOCKED_LEVELS", 0);
        PlayerPrefs.SetString("APP_TYPE", apptype);

        PersistantGameData.Instance.SetValue(MenuController.InitialPanelKey, MenuController.StartPanelName);

        GoogleAnalyticsPebbleUniverse.ResetApplication();

        // Writes back the language that was read before the reset.
        Localization.CurrentLanguage = language;

        Application.LoadLevel(SceneHelper.GetCorrectScene("Splash"));
    }
}
