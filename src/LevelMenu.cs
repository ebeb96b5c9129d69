/*
 * Rebuilds the level-select pages for the selected world each time the menu is enabled. Awake
 * fills a table of ten slot positions. UpdateVisuals destroys the old tiles, waits a frame, then
 * splits the world's levels into pages of ten, each page a new GameObject of LevelMenuItem tiles,
 * with a world video button on the first page. It hands the pages to the PageSelector. Tapping an
 * unlocked tile makes it the current level and loads the loading scene additively.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class LevelMenu : MonoBehaviour {
    private const int numPerPage = 10;
    private const int numFirstRow = 2;
    private const int numSecondRow = 3;

    public GameObject itemPrefab;
    public GameObject itemsHolder;
    public AudioSource onClickSound;

    public GameObject videoItemClipboard;
    public GameObject videoItemBinocolars;

    //Position list is used to be able to set manual positions for the different nbr of levels

    private Vector3[] posList;

    private PageSelector pageSelector;

    public UIPanelManager uiPanelManager;


    void Awake() {
        GameSave.Instance.UpdateItems();

        // Ten slots in rows of three, four and three, centred on the origin.
        posList = new Vector3[numPerPage];

        /*VectorList from Top Left to Bottom Right*/
        posList[0] = new Vector3(-0.5f, 0.45f, 0);
        posList[1] = new Vector3(0, 0.45f, 0);
        posList[2] = new Vector3(0.5f, 0.45f, 0);

        posList[3] = new Vector3(-0.75f, 0, 0);
        posList[4] = new Vector3(-0.25f, 0, 0);
        posList[5] = new Vector3(0.25f, 0, 0);
        posList[6] = new Vector3(0.75f, 0, 0);

        posList[7] = new Vector3(-0.5f, -0.45f, 0);
        posList[8] = new Vector3(0, -0.45f, 0);
        posList[9] = new Vector3(0.5f, -0.45f, 0);

        // Scales every slot by 1.85, so (-0.5, 0.45) becomes (-0.925, 0.8325). UpdateVisuals
        // scales again by the button width.
        for (int i = 0; i < posList.Length; i++) {
            posList[i] *= 1.85f;
        }

        pageSelector = GetComponentInChildren<PageSelector>();
    }

    public void OnEnable() {
        StartCoroutine(UpdateVisuals());
    }

    private IEnumerator UpdateVisuals() {
        // clean items holder
        foreach (Transform t in itemsHolder.transform) {
            Destroy(t.gameObject);
        }

        // Waits one frame, by which time the destroyed tiles are gone.
        yield return null;
        List<LevelVO> levelList = GameSave.Instance.GetLevelsForSelectedWorld();

        // setup pages
        List<GameObject> listObjects = new List<GameObject>();
        int chunk = 0;
        // The page count is the ceiling of levels over ten: 23 levels give 2 + 1 = 3 pages. An
        // empty list gives no pages, so SetupControl receives an empty array.
        while (chunk < (levelList.Count / numPerPage + ((levelList.Count % numPerPage > 0) ? 1 : 0))) {

            GameObject listObject = new GameObject("Chunk_" + chunk);

            // add video-item if first page, worlds have different videos
            if (chunk == 0) {
                // World id 1 uses videoItemClipboard; every other id uses videoItemBinocolars.
                GameObject instanceMovieItem = GameSave.Instance.SelectedWorld.WorldId == 1 ? videoItemClipboard : videoItemBinocolars;
                GameObject movieItem = Instantiate(instanceMovieItem, Vector3.zero, Quaternion.identity) as GameObject;
                movieItem.transform.parent = listObject.transform;
                // Placed at a fixed world position. The button calls PlayVideo on this menu.
                movieItem.transform.position = new Vector3(-6.1f, 2.47f, -4f);
                UIButton button = movieItem.GetComponent<UIButton>();
                button.scriptWithMethodToInvoke = this;
                button.methodToInvoke = "PlayVideo";
            }

            // add levels to the page
            List<LevelVO> levelsToShow = levelList.GetRange(chunk * numPerPage, Mathf.Min((levelList.Count - chunk * numPerPage), numPerPage));
            int i = 0;
            int col = 0;

            foreach (LevelVO lvl in levelsToShow) {
                GameObject newItem = Instantiate(itemPrefab, Vector3.zero, Quaternion.identity) as GameObject;
                newItem.transform.parent = listObject.transform;

                LevelMenuItem newMenuItem = newItem.GetComponent<LevelMenuItem>();
                newMenuItem.SetData(lvl);

                UIButton button = newMenuItem.unlockedObject.GetComponent<UIButton>();
                button.soundOnClick = onClickSound;
                button.AddInputDelegate(OnInput);

                UIButton lockedButton = newMenuItem.lockedObject.GetComponent<UIButton>();
                lockedButton.AddInputDelegate(OnInput);

                // Slot position plus a jitter of up to 0.02 in x and y, all scaled by 0.8 times
                // the unlocked button's width, so the layout shifts slightly on each rebuild.
                Vector3 pos = (posList[i] + new Vector3(Random.Range(-0.02f, 0.02f), Random.Range(-0.02f, 0.02f), 0)) * button.width * 0.8f;
                newItem.transform.localPosition = pos;

                col++;
                i++;
            }

            listObjects.Add(listObject);
            chunk++;
        }

        if (pageSelector != null) {
            // Page index 0 is shown first.
            pageSelector.SetupControl(0, listObjects.ToArray());
        }

        // change background color
        if (GameSave.Instance.SelectedWorld.Name == WorldName.Forest.ToString()) {
            BackgroundColorChanger.ChangeColor(BackgroundColorChanger.ForestColor);
        }
        else if (GameSave.Instance.SelectedWorld.Name == WorldName.Cave.ToString()) {
            BackgroundColorChanger.ChangeColor(BackgroundColorChanger.CaveColor);
        }
        else if (GameSave.Instance.SelectedWorld.Name == WorldName.Industry.ToString()) {
            BackgroundColorChanger.ChangeColor(BackgroundColorChanger.IndustryColor);
        }
    }

    /// <summary>
    /// Both locked and unlocked tiles use this handler. It reads the LevelMenuItem from the
    /// button's parent, so each button must be a direct child of its tile. Only taps on unlocked
    /// levels start play.
    /// </summary>
    private void OnInput(ref POINTER_INFO ptr) {
        if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP) {
            UIButton button = ptr.targetObj as UIButton;
            LevelMenuItem menuItem = button.transform.parent.GetComponent<LevelMenuItem>();
            LevelVO lvl = menuItem.GetData();
            if (lvl.IsUnlocked) {
                GameSave.Instance.SetCurrentLevel(lvl);
                PlayLevel();
            }
        }
    }

    public void PlayLevel() {
        // Stores the level panel so that MenuController.Start reopens level select the next time
        // the menu loads.
        PersistantGameData.Instance.SetValue(MenuController.InitialPanelKey, MenuController.LevelSelectPanelName);
        Application.LoadLevelAdditive(SceneHelper.GetCorrectScene("Loading"));
    }

    public void PlayVideo() {
        Debug.Log("go vid " + GameSave.Instance.SelectedWorld.WorldId + " - " + GameSave.Instance.SelectedWorld.WorldName);
        // Ids 1 to 3 map to forest, cave and industry; any other id does nothing.
        switch (GameSave.Instance.SelectedWorld.WorldId) {
            case 1: ShowVideoForest(); break;
            case 2: ShowVideoCave(); break;
            case 3: ShowVideoIndustry(); break;
        }
    }

    public void ShowVideoForest() {
        // Records the view, then opens the URL held in the localized phrase for that key.
        GoogleAnalyticsPebbleUniverse.ShowVideo("Forest");
        Application.OpenURL(Localization.GetLocalizedPhrase("Forest_Video"));
    }

    public void ShowVideoCave() {
        GoogleAnalyticsPebbleUniverse.ShowVideo("Cave");
        Application.OpenURL(Localization.GetLocalizedPhrase("Cave_Video"));
    }

    public void ShowVideoIndustry() {
        GoogleAnalyticsPebbleUniverse.ShowVideo("Industry");
        Application.OpenURL(Localization.GetLocalizedPhrase("Industry_Video"));
    }

    public void ShowVideoFunpark() {
        GoogleAnalyticsPebbleUniverse.ShowVideo("Funpark");
        Application.OpenURL(Localization.GetLocalizedPhrase("Funpark_Video"));
    }

    void Update() {
        // The back or menu key returns to the World panel.
        if (Input.GetKeyDown(KeyCode.Escape) || Input.GetKeyDown(KeyCode.Menu)) {
            uiPanelManager.BringIn("World");
        }
    }
}
