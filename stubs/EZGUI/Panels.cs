// Stand-in for the EZ GUI plugin (UIPanelBase, UIPanel, UIPanelManager): panels are child objects of the manager;
// bringing one in activates it and deactivates the current one (no transitions).
using UnityEngine;

public class UIPanelBase : MonoBehaviour { }

public class UIPanel : UIPanelBase { }

public class UIPanelManager : MonoBehaviour
{
    public static UIPanelManager instance;

    /// <summary>The panel brought in last; at wake-up, the first child panel that is active (null if none is).</summary>
    public UIPanelBase CurrentPanel { get; private set; }

    void Awake()
    {
        instance = this;
        CurrentPanel = FindPanel(transform, p => p.gameObject.activeSelf);
    }

    public void BringIn(string panelName)
    {
        UIPanelBase panel = FindPanel(transform, p => p.gameObject.name == panelName);
        if (panel != null) BringIn(panel);
    }

    public void BringIn(UIPanelBase panel)
    {
        if (CurrentPanel != null && CurrentPanel != panel) CurrentPanel.gameObject.SetActive(false);
        CurrentPanel = panel;
        panel.gameObject.SetActive(true);
    }

    public void BringInImmediate(string panelName) { BringIn(panelName); }

    public void Dismiss()
    {
        if (CurrentPanel != null) CurrentPanel.gameObject.SetActive(false);
        CurrentPanel = null;
    }

    // Depth-first over all descendants, inactive ones included.
    static UIPanelBase FindPanel(Transform parent, System.Predicate<UIPanelBase> match)
    {
        foreach (Transform child in parent)
        {
            UIPanelBase panel = child.GetComponent<UIPanelBase>();
            if (panel != null && match(panel)) return panel;
            panel = FindPanel(child, match);
            if (panel != null) return panel;
        }
        return null;
    }
}
