using UnityEngine;
using System.Collections;

/// <summary>
/// Picks the EZ GUI default font from the current language; Awake runs before other scripts' Start,
/// so text created afterwards gets the right font.
/// </summary>
public class FontSelector : MonoBehaviour {

    public TextAsset defaultFont;
    public Material defaultMaterial;

    public TextAsset japaneseFont;
    public Material japaneseMaterial;

    public bool lateUpdate = false;

    // Use this for initialization
    void Awake() {
        string language = Localization.CurrentLanguage;
        UIManager um = GetComponent<UIManager>();

        // Only "jp" switches fonts; every other language shares the default font and material.
        if (language == "jp") {
            um.defaultFont = japaneseFont;
            um.defaultFontMaterial = japaneseMaterial;
        }
        else {
            um.defaultFont = defaultFont;
            um.defaultFontMaterial = defaultMaterial;
        }
    }

    /// <summary>
    /// When lateUpdate is set, existing SpriteTexts that have no font are given the language font
    /// after a short delay.
    /// </summary>
    IEnumerator Start() {
        if (lateUpdate) {
            yield return new WaitForSeconds(0.1f);

            // update textmeshes for new language (menu is loaded once and stays the same)
            UIManager um = gameObject.GetComponent<UIManager>();
            SpriteText[] txts = FindObjectsOfType(typeof(SpriteText)) as SpriteText[];
            foreach (SpriteText txt in txts) {
                GuiTextLocalizer guiTextLocalizer = txt.gameObject.GetComponent<GuiTextLocalizer>();

                // no change within game scene: we check for NGUI elements which have no font reference
                if (txt.font == null) {
                    txt.font = um.defaultFont;
                    txt.renderer.material = um.defaultFontMaterial;
                    txt.renderer.sharedMaterial = um.defaultFontMaterial;
                    // Index 1 of uiCameras must exist; the reassigned text is drawn by that
                    // camera.
                    txt.SetCamera(um.uiCameras[1].camera);
                    txt.ReAwake();
                    txt.ReStart();

                    if (guiTextLocalizer != null) {
                        txt.Text = Localization.GetLocalizedPhrase(guiTextLocalizer.phraseKey);
                        txt.UpdateMesh();
                    }
                    else if (txt.name == "ScoreText num") {
                        // hack because score texts don't contain localization phrase key
                        txt.Text = "0";
                        txt.UpdateMesh();
                    }
                }
            }
        }
    }
}
