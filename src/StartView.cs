/*
 * Quits the application when Escape, which Unity also reports for the Android back key, is
 * pressed.
 */
using UnityEngine;

public class StartView : MonoBehaviour {

    public UIPanelManager uiPanelManager;

    private bool _initialized;

    void Start()
    {
        _initialized = true;
    }

    void OnEnable()
    {
        if (!_initialized)
        {
            return;
        }
    }

    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            Application.Quit();
        }
    }
}
