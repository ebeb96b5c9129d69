// Stand-in for the EZ GUI plugin (UIManager, EZCameraSettings, EZScreenPlacement): the UI manager's camera list and
// default font, and placement of an object against a screen edge through an orthographic camera.
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class EZCameraSettings
{
    public Camera camera;
    public int mask;
}

public class UIManager : MonoBehaviour
{
    /// <summary>The first UIManager that woke and still exists.</summary>
    public static UIManager instance;

    public EZCameraSettings[] uiCameras = new EZCameraSettings[0];
    public TextAsset defaultFont;
    public Material defaultFontMaterial;

    void Awake()
    {
        if (instance == null) instance = this;
    }

    /// <summary>Inserts the camera at index (at the end when index is past it); the ray depth is not used.</summary>
    public void AddCamera(Camera cam, int mask, float depth, int index)
    {
        List<EZCameraSettings> list = new List<EZCameraSettings>(uiCameras);
        list.Insert(Mathf.Min(index, list.Count), new EZCameraSettings { camera = cam, mask = mask });
        uiCameras = list.ToArray();
    }
}

public class EZScreenPlacement : MonoBehaviour
{
    public enum HORIZONTAL_ALIGN { SCREEN_LEFT, SCREEN_RIGHT, SCREEN_CENTER }
    public enum VERTICAL_ALIGN { SCREEN_TOP, SCREEN_BOTTOM, SCREEN_CENTER }

    [Serializable]
    public class RelativeTo
    {
        public HORIZONTAL_ALIGN horizontal;
        public VERTICAL_ALIGN vertical;

        public void Copy(RelativeTo other) { horizontal = other.horizontal; vertical = other.vertical; }
    }

    /// <summary>Offset in pixels from the chosen edges (x to the right, y up); z is not used.</summary>
    public Vector3 screenPos;
    public RelativeTo relativeTo = new RelativeTo();
    public Camera renderCamera;
    public Camera RenderCamera { get { return renderCamera; } set { renderCamera = value; } }

    void Start() { PositionOnScreen(); }

    /// <summary>Places the object at screenPos from the chosen screen edges of its camera (Camera.main when
    /// unset), converting pixels to world units with the orthographic size; the object's z is kept.</summary>
    public void PositionOnScreen()
    {
        Camera cam = renderCamera != null ? renderCamera : Camera.main;
        if (cam == null) return;
        float unitsPerPixel = 2f * cam.orthographicSize / cam.pixelHeight;
        float halfWidth = cam.pixelWidth * 0.5f * unitsPerPixel, halfHeight = cam.orthographicSize;
        Vector3 center = cam.transform.position;
        float x = center.x + screenPos.x * unitsPerPixel, y = center.y + screenPos.y * unitsPerPixel;
        if (relativeTo.horizontal == HORIZONTAL_ALIGN.SCREEN_LEFT) x -= halfWidth;
        else if (relativeTo.horizontal == HORIZONTAL_ALIGN.SCREEN_RIGHT) x += halfWidth;
        if (relativeTo.vertical == VERTICAL_ALIGN.SCREEN_TOP) y += halfHeight;
        else if (relativeTo.vertical == VERTICAL_ALIGN.SCREEN_BOTTOM) y -= halfHeight;
        transform.position = new Vector3(x, y, transform.position.z);
    }
}
