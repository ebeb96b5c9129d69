// Stand-in for the EZ GUI plugin (UIButton, UIBtnChangePanel, UIBtnWWW, UIListButton, UIListItem, IUIObject,
// IUIListObject, POINTER_INFO, EZInputDelegate): tappable controls; Tap() is the one entry point the host uses.
using UnityEngine;

/// <summary>A control that can be tapped.</summary>
public interface IUIObject
{
    string name { get; }
    GameObject gameObject { get; }
    bool controlIsEnabled { get; set; }
    void Tap();
}

/// <summary>A control that is an item of a UIScrollList; Index is its position in the list.</summary>
public interface IUIListObject : IUIObject
{
    int Index { get; set; }
}

public struct POINTER_INFO
{
    public enum INPUT_EVENT { NONE, TAP }

    public INPUT_EVENT evt;
    public IUIObject targetObj;
}

public delegate void EZInputDelegate(ref POINTER_INFO ptr);

public class UIButton : SpriteRoot, IUIObject
{
    public enum CONTROL_STATE { NORMAL, DISABLED }

    public MonoBehaviour scriptWithMethodToInvoke;
    public string methodToInvoke = "";
    public AudioSource soundOnClick;

    CONTROL_STATE controlState;
    EZInputDelegate inputDelegate;

    public bool controlIsEnabled
    {
        get { return controlState != CONTROL_STATE.DISABLED; }
        set { controlState = value ? CONTROL_STATE.NORMAL : CONTROL_STATE.DISABLED; }
    }

    public void SetControlState(CONTROL_STATE s) { controlState = s; }
    public void AddInputDelegate(EZInputDelegate del) { inputDelegate -= del; inputDelegate += del; }

    /// <summary>Does nothing while the control or the behaviour is disabled. Otherwise calls the input
    /// delegates with a TAP, plays soundOnClick and invokes methodToInvoke on scriptWithMethodToInvoke.</summary>
    public void Tap()
    {
        if (!controlIsEnabled || !enabled) return;
        POINTER_INFO ptr = new POINTER_INFO { evt = POINTER_INFO.INPUT_EVENT.TAP, targetObj = this };
        if (inputDelegate != null) inputDelegate(ref ptr);
        if (soundOnClick != null) soundOnClick.Play();
        if (scriptWithMethodToInvoke != null && !string.IsNullOrEmpty(methodToInvoke))
            scriptWithMethodToInvoke.Invoke(methodToInvoke, 0f);
        Tapped();
    }

    protected virtual void Tapped() { }
}

/// <summary>Brings in the panel named by `panel` on the nearest UIPanelManager above it (else the current instance).</summary>
public class UIBtnChangePanel : UIButton
{
    public string panel = "";

    protected override void Tapped()
    {
        UIPanelManager manager = null;
        for (Transform t = transform; t != null && manager == null; t = t.parent)
            manager = t.GetComponent<UIPanelManager>();
        if (manager == null) manager = UIPanelManager.instance;
        if (manager != null) manager.BringIn(panel);
    }
}

/// <summary>Opens its URL when tapped.</summary>
public class UIBtnWWW : UIButton
{
    public string URL = "";

    protected override void Tapped() { Application.OpenURL(URL); }
}

public class UIListButton : UIButton, IUIListObject
{
    public int Index { get; set; }
}

public class UIListItem : UIListButton { }
