// Stand-in for the Unity engine (UnityEngine.Component, Behaviour): the object a component sits on and its shortcuts.
using System;

namespace UnityEngine
{
    public class Component : Object
    {
        [NonSerialized] internal GameObject go;

        public GameObject gameObject { get { return go; } }
        public Transform transform { get { return go.transform; } }
        /// <summary>
        /// Tags are plain strings in this stub, so setting or comparing a tag that is not defined
        /// in the project goes unreported, where Unity reports it.
        /// </summary>
        public string tag { get { return go.tag; } set { go.tag = value; } }
        public bool CompareTag(string tag) { return go.tag == tag; }

        public Renderer renderer { get { return go.renderer; } }
        public Rigidbody rigidbody { get { return go.rigidbody; } }
        public Collider collider { get { return go.collider; } }
        public AudioSource audio { get { return go.audio; } }
        public Camera camera { get { return go.camera; } }
        public Animation animation { get { return go.animation; } }
        public GUIText guiText { get { return go.guiText; } }

        public Component GetComponent(Type type) { return go.GetComponent(type); }
        public T GetComponent<T>() where T : Component { return go.GetComponent<T>(); }
        public T[] GetComponents<T>() where T : Component { return go.GetComponents<T>(); }
        public T GetComponentInChildren<T>() where T : Component { return go.GetComponentInChildren<T>(); }
        public T[] GetComponentsInChildren<T>(bool includeInactive = false) where T : Component { return go.GetComponentsInChildren<T>(includeInactive); }
    }

    public class Behaviour : Component
    {
        internal bool enabledFlag = true;

        // OnEnable/OnDisable to an awoken script on an active object when the flag changes.
        public bool enabled
        {
            get { return enabledFlag; }
            set
            {
                if (value == enabledFlag) return;
                enabledFlag = value;
                if (!value) Halt();
                var mb = this as MonoBehaviour;
                if (mb == null) return;
                if (!value) Engine.Disable(mb);
                else if (mb.awoken && !destroyed && !go.isAsset && go.activeInHierarchy) Engine.Enable(mb);
            }
        }

        // Built-in behaviours stop what they play when disabled or deactivated.
        internal virtual void Halt() { }
    }
}
