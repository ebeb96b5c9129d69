// Stand-in for the Unity engine (UnityEngine.GameObject): components, active state, tags, layers, lookups.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        internal readonly List<Component> comps = new List<Component>();
        internal bool activeFlag = true, isAsset, dontDestroy;

        public GameObject() : this("New Game Object") { }
        public GameObject(string name)
        {
            this.name = name;
            comps.Add(new Transform { go = this });
            if (Engine.assetDepth > 0) { isAsset = true; Engine.assets.Add(this); }
            else Engine.scene.Add(this);
        }

        /// <summary>
        /// Any string is accepted as a tag in this stub, unlike Unity, which throws when the tag is
        /// not defined in the project's tag list.
        /// </summary>
        public string tag { get; set; } = "Untagged";
        public int layer { get; set; }
        public Transform transform { get { return (Transform)comps[0]; } }
        public GameObject gameObject { get { return this; } }

        public bool active { get { return activeFlag; } set { SetActive(value); } }
        public bool activeSelf { get { return activeFlag; } }
        public bool activeInHierarchy { get { var p = transform.parentT; return activeFlag && (p == null || p.go.activeInHierarchy); } }

        public void SetActive(bool value)
        {
            if (value == activeFlag) return;
            bool before = activeInHierarchy;
            activeFlag = value;
            if (before != activeInHierarchy) Engine.ActiveChanged(this, !before);
        }

        public Renderer renderer { get { return GetComponent<Renderer>(); } }
        public Rigidbody rigidbody { get { return GetComponent<Rigidbody>(); } }
        public Collider collider { get { return GetComponent<Collider>(); } }
        public AudioSource audio { get { return GetComponent<AudioSource>(); } }
        public Camera camera { get { return GetComponent<Camera>(); } }
        public Animation animation { get { return GetComponent<Animation>(); } }
        public GUIText guiText { get { return GetComponent<GUIText>(); } }

        public Component GetComponent(Type type) { return comps.FirstOrDefault(c => type.IsInstanceOfType(c) && !c.destroyed); }
        public T GetComponent<T>() where T : Component { return (T)GetComponent(typeof(T)); }
        public T[] GetComponents<T>() where T : Component { return comps.OfType<T>().Where(c => !c.destroyed).ToArray(); }

        // Like Unity 4: this object and its children, depth first, skipping inactive objects.
        List<Component> InChildren(Type type, bool includeInactive)
        {
            var r = new List<Component>();
            foreach (var g in Tree(this))
                if (includeInactive || g.activeInHierarchy) r.AddRange(g.comps.Where(c => type.IsInstanceOfType(c) && !c.destroyed));
            return r;
        }
        public Component GetComponentInChildren(Type type) { return InChildren(type, false).FirstOrDefault(); }
        public T GetComponentInChildren<T>() where T : Component { return (T)GetComponentInChildren(typeof(T)); }
        public T[] GetComponentsInChildren<T>(bool includeInactive = false) where T : Component { return InChildren(typeof(T), includeInactive).Cast<T>().ToArray(); }

        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
        public Component AddComponent(Type type)
        {
            foreach (RequireComponent rc in type.GetCustomAttributes(typeof(RequireComponent), true))
                foreach (var rt in new[] { rc.m_Type0, rc.m_Type1, rc.m_Type2 })
                    if (rt != null && typeof(Component).IsAssignableFrom(rt) && !rt.IsAbstract && GetComponent(rt) == null) AddComponent(rt);
            // A type that is abstract or does not derive from Component makes this line throw
            // here, while Unity logs an error and returns null from AddComponent.
            var c = (Component)Activator.CreateInstance(type, true);
            c.go = this;
            comps.Add(c);
            var mb = c as MonoBehaviour;
            if (mb != null) InitSerialized(mb, 0);
            if (mb != null && Engine.quiet == 0 && !isAsset && activeInHierarchy) Engine.AwakeOne(mb);
            return c;
        }

        // Calls the method on every script of this (active) object that has it, private ones too.
        public void SendMessage(string methodName, object value = null)
        {
            if (!activeInHierarchy) return;
            foreach (var c in comps.ToArray())
                if (c is MonoBehaviour mb && !mb.destroyed) Engine.Send(mb, methodName, value);
        }

        public static GameObject[] FindGameObjectsWithTag(string tag) { return Engine.Live().Where(g => g.tag == tag).ToArray(); }
        /// <summary>
        /// Only the object's own name is compared, unlike Unity, where a name containing '/' is
        /// read as a path through the hierarchy.
        /// </summary>
        public static GameObject Find(string name) { return Engine.Live().FirstOrDefault(g => g.name == name); }
    }
}
