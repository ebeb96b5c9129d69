// Stand-in for the Unity engine (Camera, Renderer, MeshRenderer, Material, Mesh, MeshFilter, GUIText, ParticleEmitter): state and orthographic visibility only.
using System;
using System.Linq;

namespace UnityEngine
{
    public class Camera : Behaviour
    {
        public bool orthographic { get; set; }
        public float orthographicSize { get; set; } = 5f;
        public int cullingMask { get; set; } = -1;
        public Color backgroundColor { get; set; } = new Color(0.192f, 0.302f, 0.475f, 0.02f);
        public float aspect { get { return (float)Screen.width / Screen.height; } }
        public float pixelWidth { get { return Screen.width; } }
        public float pixelHeight { get { return Screen.height; } }

        // The first enabled camera tagged "MainCamera" on an active object, or null.
        public static Camera main
        {
            get { return Engine.Live().SelectMany(g => g.comps).OfType<Camera>().FirstOrDefault(c => c.enabledFlag && !c.destroyed && c.go.tag == "MainCamera"); }
        }

        // Inside the view rect: position ± orthographicSize*aspect horizontally, ± orthographicSize vertically.
        internal bool Sees(Vector3 p, int layer)
        {
            var c = transform.position;
            return enabledFlag && (cullingMask & (1 << layer)) != 0
                && Mathf.Abs(p.x - c.x) <= orthographicSize * aspect && Mathf.Abs(p.y - c.y) <= orthographicSize;
        }
    }

    public abstract class Renderer : Component
    {
        Material shared;
        [NonSerialized] bool instanced;

        public bool enabled { get; set; } = true;
        public Material sharedMaterial { get { return shared; } set { shared = value; instanced = false; } }
        // Like Unity, the first read gives this renderer its own copy of the shared material.
        public Material material
        {
            get
            {
                if (!instanced && shared != null) { shared = shared.Instance(); instanced = true; }
                return shared;
            }
            set { shared = value; instanced = false; }
        }
        public Bounds bounds { get { return new Bounds(transform.position, Vector3.zero); } }
        public bool isVisible
        {
            get
            {
                if (!enabled || destroyed || go.isAsset || !go.activeInHierarchy) return false;
                var p = transform.position;
                return Engine.Live().SelectMany(g => g.comps).OfType<Camera>().Any(c => !c.destroyed && c.Sees(p, go.layer));
            }
        }
    }

    public class MeshRenderer : Renderer { }

    public class Material : Object
    {
        public Color color = Color.white;
        public Material() { }
        internal Material Instance() { var m = (Material)MemberwiseClone(); m.name = name + " (Instance)"; return m; }
    }

    public class Mesh : Object { }

    public class MeshFilter : Component
    {
        public Mesh sharedMesh { get; set; }
    }

    public class GUIText : Behaviour
    {
        public string text { get; set; }
    }

    // Legacy particles: Emit() counts, Simulate() adds up the simulated time.
    public class ParticleEmitter : Component
    {
        [NonSerialized] int count;
        [NonSerialized] float simulated;
        public int particleCount { get { return count; } }
        public void Emit() { count++; }
        public void Simulate(float deltaTime) { simulated += deltaTime; }
    }
}
