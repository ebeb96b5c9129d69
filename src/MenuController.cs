/*
 * Main menu controller. Start opens the panel stored under InitialPanelKey in PersistantGameData,
 * or the start panel if none is stored. It then updates the unlock-levels store button and
 * subscribes to store updates, initializing the store if needed. The button handlers forward to
 * the game, social and store APIs. Each language button stores the start panel as the one to
 * reopen, sets the language, marks localization not ready and reloads the splash scene.
 */
using UnityEngine;

public class MenuController : MonoBehaviour {
    /// <summary>
    /// LevelMenu and InitializeApplication use this key and these panel names to choose the panel
    /// that opens next.
    /// </summary>
    public static string InitialPanelKey = "InitialPanel";
    public static string StartPanelName = "Start";
    public static string SelectWorldPanelName = "World";
    public static string FlowerParkPanelName = "FlowerPark";
    public static string LevelSelectPanelName = "Level";

    public AudioClip mainMenuMusic;
    public UIPanelManager panelManager { get; private set; }

    public GameObject storeUnlockLevels;

    public InitializeApplication initializeApplication;
    public LevelMenu levels;

    void Start() {
        panelManager = GetComponent<UIPanelManager>();

        string initialPanel;
        if (PersistantGameData.Instance.GetValue(InitialPanelKey, out initialPanel)) {
            panelManager.BringIn(initialPanel);
        }
        else {
            panelManager.BringIn(StartPanelName);
        }

        StoreViewUpdate();

        // Subscribed after the first call, so StoreViewUpdate runs once now and again on every
        // later store event.
        GameBuyAPI.storeUnlockUpdateEvent += StoreViewUpdate;
        if (!GameBuyAPI.Instance.isStoreInitialized) {
            GameBuyAPI.Instance.StoreInitialize();
        }
    }

    void OnEnable() {
        MusicPlayer.Instance.FadeInMusic(mainMenuMusic, 0, true);
    }

    void StoreViewUpdate() {
        // The button is destroyed once the unlock has been bought or in the free build. Otherwise
        // it is drawn at half alpha while store progress is active, and fully opaque when it is
        // not.
        if ((storeUnlockLevels && GameBuyAPI.Instance.isStoreUnlockLevelsBought) ||
            PublishVersion.appType == PublishVersion.VERSION.FREE) {
            Destroy(storeUnlockLevels);
        }
        else if (storeUnlockLevels) {
            Color c = new Color(1f, 1f, 1f, 1f);
            if (GameBuyAPI.Instance.isStoreProgressActivated) {
                c.a = 0.5f;
            }
            storeUnlockLevels.GetComponent<UIButton>().SetColor(c);
        }
    }

    public void ResetGameData() {
        initializeApplication.ResetGameData();
    }

    public void RateThisApp() {
        Debug.Log("Click: Rate");
        GameAPI.Instance.RateThisApp();
    }

    public void GotoGameCenter() {
        Debug.Log("Click: GameCenter");
        GameAPI.Instance.GameCenterOpen();
    }

    public void LikeFacebook() {
        Debug.Log("Click: Facebook");
        GameSocialAPI.Instance.LikeFacebook(null, null);
    }

    public void LikeTwitter() {
        Debug.Log("Click: Twitter");
        GameSocialAPI.Instance.LikeTwitter(null, null);
    }

    public void StoreGift() {
        Debug.Log("Click: Gift");
        GameAPI.Instance.StoreGift();
    }

    public void ChangeLanguageDE() {
        ChangeLanguage("de");
    }

    public void ChangeLanguageDK() {
        ChangeLanguage("dk");
    }

    public void ChangeLanguageFI() {
        ChangeLanguage("fi");
    }

    public void ChangeLanguageFR() {
        ChangeLanguage("fr");
    }

    public void ChangeLanguageIS() {
        ChangeLanguage("is");
    }

    public void ChangeLanguageNO() {
        ChangeLanguage("no");
    }

    public void ChangeLanguageSE() {
        ChangeLanguage("se");
    }

    public void ChangeLanguageSP() {
        ChangeLanguage("sp");
    }

    public void ChangeLanguageEN() {
        ChangeLanguage("en");
    }

    public void ChangeLanguageIT(){
        ChangeLanguage("it");
    }

    public void ChangeLanguageJP(){
        ChangeLanguage("jp");
    }

    private void ChangeLanguage(string language) {
        PersistantGameData.Instance.SetValue(InitialPanelKey, StartPanelName);
        Localization.CurrentLanguage = language;
        // Clearing isReady makes code that checks it, such as InitializeApplication.Awake, treat
        // the new language as not yet loaded.
        Localization.isReady = false;

        Application.LoadLevel(SceneHelper.GetCorrectScene("Splash"));
    }
}
