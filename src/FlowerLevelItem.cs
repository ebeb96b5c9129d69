/*
 * Displays one fun park level tile. SetData stores the level setting and asks TicketVO whether the
 * level is unlocked. If it is, SetData writes the formatted score and the level id into the two
 * texts, shows them and turns on the buttons under the unlocked object; if not, it turns on only
 * the buttons under the locked object. SetEnabled switches both texts and every button on the tile
 * together.
 */
using UnityEngine;

public class FlowerLevelItem : MonoBehaviour {
    public GameObject locked;
    public GameObject unlocked;
    public SpriteText numFlowers;
    public SpriteText levelId;
    public int order;
    private FunParkLevelSetting _levelSetting;

    public void SetEnabled( bool enabled ) {
        numFlowers.renderer.enabled = enabled;
        levelId.renderer.enabled = enabled;
        SetButtonsOnObjectEnabled(gameObject, enabled);
    }

    /// <summary>
    /// Applies to every UIButton on go and its active children, switching both input and visibility
    /// so a disabled button is also hidden.
    /// </summary>
    private void SetButtonsOnObjectEnabled(GameObject go, bool enabled) {
        foreach (UIButton li in go.GetComponentsInChildren<UIButton>()) {
            li.controlIsEnabled = enabled;
            li.renderer.enabled = enabled;
        }
    }

    public void SetData( FunParkLevelSetting levelSetting ) {
        _levelSetting = levelSetting;
        int numericId = _levelSetting.numericId;

        if (TicketVO.IsTicketUnlocked(numericId)) {
            // Show Unlocked!
            numFlowers.Text = ValueFormatter.formatScore( TicketVO.Score(numericId) );
            levelId.Text = numericId.ToString();

            numFlowers.renderer.enabled = true;
            levelId.renderer.enabled = true;
            SetButtonsOnObjectEnabled(unlocked, true);
        }
        else {
            // Show locked
            SetButtonsOnObjectEnabled(locked, true);
        }
    }

    public int GetLevelId()
    {
    	return _levelSetting.numericId;
    }
}
