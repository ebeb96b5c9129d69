// Stand-in for the EZ GUI plugin (SpriteText): a text label that keeps its text, colour, character size, anchor,
// font and hidden state; no mesh is drawn.
using UnityEngine;

[RequireComponent(typeof(MeshRenderer))]
public class SpriteText : MonoBehaviour
{
    public enum Anchor_Pos { Upper_Left, Upper_Center, Upper_Right, Middle_Left, Middle_Center, Middle_Right, Lower_Left, Lower_Center, Lower_Right }

    public string text = "";
    public Color color = Color.white;
    /// <summary>Height of one line in world units; a character is taken as wide as it is high.</summary>
    public float characterSize = 1f;
    public float lineSpacing = 1f;
    public TextAsset font;
    public Anchor_Pos anchor;

    public string Text { get { return text; } set { text = value ?? ""; } }
    public Color Color { get { return color; } set { color = value; } }
    public Anchor_Pos Anchor { get { return anchor; } set { anchor = value; } }
    public Camera RenderCamera { get; set; }

    /// <summary>Width of the longest line: its character count times the character size.</summary>
    public float TotalWidth
    {
        get
        {
            int longest = 0;
            foreach (string line in text.Split('\n')) longest = Mathf.Max(longest, line.Length);
            return longest * characterSize;
        }
    }

    public void SetColor(Color c) { color = c; }
    public void SetCharacterSize(float size) { characterSize = size; }
    public void SetCamera(Camera c) { RenderCamera = c; }
    public void Hide(bool tf) { renderer.enabled = !tf; }

    // Nothing is drawn, so there is no mesh to rebuild and nothing to set up again.
    public void UpdateMesh() { }
    public void UpdateMesh(bool force) { }
    public void ReAwake() { }
    public void ReStart() { }
}
