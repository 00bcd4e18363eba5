// Stand-in for UnityEngine.GameObject (Unity engine): components, hierarchy activation and the Awake/OnEnable/OnDisable messages.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        internal static readonly List<GameObject> sceneObjects = new List<GameObject>();
        internal readonly List<Component> components = new List<Component>();
        internal bool isAsset;
        internal bool keptOnLoad;
        bool _activeSelf = true;

        /// <summary>
        /// Any int is taken as a layer here, whereas Unity accepts only 0 to 31 and reports an
        /// error otherwise.
        /// </summary>
        public int layer { get; set; }
        /// <summary>
        /// Any string is taken as a tag here, whereas Unity throws for a tag that is not defined.
        /// For the same reason, FindGameObjectsWithTag just returns nothing for an unknown tag.
        /// </summary>
        public string tag { get; set; } = "Untagged";
        public Transform transform { get; private set; }
        public GameObject gameObject { get { return this; } }

        public GameObject() : this("New Game Object") { }

        public GameObject(string name) : this(name, false) { }

        public GameObject(string name, params Type[] components) : this(name, false)
        {
            foreach (var t in components) AddComponent(t);
        }

        internal GameObject(string name, bool asAsset)
        {
            this.name = name;
            isAsset = asAsset;
            // Every object gets a RectTransform here, where Unity gives a plain Transform to
            // objects that are not UI.
            var t = new RectTransform();
            t.gameObject = this;
            transform = t;
            components.Add(t);
            if (!isAsset) sceneObjects.Add(this);
        }

        public bool activeSelf { get { return _activeSelf; } }

        public bool activeInHierarchy
        {
            get { return !destroyed && _activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
        }

        public void SetActive(bool value)
        {
            if (_activeSelf == value) return;
            if (!value) Deactivate(this);
            _activeSelf = value;
            if (value) Activate();
        }

        /// <summary>Sends Awake and OnEnable to every component that has just become active.</summary>
        internal void Activate()
        {
            if (isAsset || destroyed || !activeInHierarchy) return;
            foreach (var c in components.ToList())
            {
                if (c.destroyed || !activeInHierarchy) continue;
                if (!c.awoken)
                {
                    c.awoken = true;
                    EngineLoop.SendMessage(c, "Awake");
                }
                var b = c as Behaviour;
                if (b != null && b.enabled && !b.enabledState && activeInHierarchy && !b.destroyed)
                {
                    b.enabledState = true;
                    EngineLoop.SendMessage(b, "OnEnable");
                }
            }
            foreach (var child in transform.children.ToList())
                if (child.gameObject._activeSelf) child.gameObject.Activate();
        }

        internal static void Deactivate(GameObject go)
        {
            if (go.isAsset || !go.activeInHierarchy) return;
            foreach (var c in go.components.ToList())
            {
                var b = c as Behaviour;
                if (b != null && b.enabledState)
                {
                    b.enabledState = false;
                    EngineLoop.SendMessage(b, "OnDisable");
                }
                var mb = c as MonoBehaviour;
                if (mb != null) mb.StopAllCoroutines();
            }
            foreach (var child in go.transform.children.ToList())
                if (child.gameObject._activeSelf) Deactivate(child.gameObject);
        }

        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

        public Component AddComponent(Type type) { return AddComponent(type, 0); }

        internal Component AddComponent(Type type, int depth)
        {
            if (typeof(Transform).IsAssignableFrom(type)) return transform;
            foreach (RequireComponent req in type.GetCustomAttributes(typeof(RequireComponent), true))
                foreach (var t in new[] { req.m_Type0, req.m_Type1, req.m_Type2 })
                    if (t != null && GetComponent(t) == null) AddComponent(t, depth);
            // DisallowMultipleComponent is not checked, so a second copy of such a component is
            // added where Unity would refuse it.
            var c = (Component)Activator.CreateInstance(type, true);
            c.gameObject = this;
            c.name = name;
            components.Add(c);
            FieldSerializer.FillBlanks(c, depth);
            Activate();
            return c;
        }

        internal void AddClonedComponent(Component c)
        {
            c.gameObject = this;
            components.Add(c);
        }

        public T GetComponent<T>() { return (T)(object)GetComponent(typeof(T)); }

        public Component GetComponent(Type type) { return components.FirstOrDefault(c => !c.destroyed && type.IsInstanceOfType(c)); }

        public T[] GetComponents<T>() { return components.Where(c => !c.destroyed && c is T).Cast<T>().ToArray(); }

        public T GetComponentInChildren<T>(bool includeInactive = false) { return GetComponentsInChildren<T>(includeInactive).FirstOrDefault(); }

        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            var result = new List<T>();
            Collect(this, includeInactive, result);
            return result.ToArray();
        }

        static void Collect<T>(GameObject go, bool includeInactive, List<T> result)
        {
            if (!includeInactive && !go.activeInHierarchy && !go.isAsset) return;
            if (!includeInactive && go.isAsset && !go._activeSelf) return;
            result.AddRange(go.GetComponents<T>());
            foreach (var child in go.transform.children) Collect(child.gameObject, includeInactive, result);
        }

        public T GetComponentInParent<T>()
        {
            // Inactive objects on the way up are searched too, whereas Unity's
            // GetComponentInParent skips inactive objects unless told to include them.
            for (var t = transform; t != null; t = t.parent)
            {
                var c = t.gameObject.GetComponent<T>();
                if (c != null) return c;
            }
            return default(T);
        }

        public static GameObject FindWithTag(string tag) { return FindGameObjectWithTag(tag); }

        public static GameObject FindGameObjectWithTag(string tag) { return FindGameObjectsWithTag(tag).FirstOrDefault(); }

        public static GameObject[] FindGameObjectsWithTag(string tag)
        {
            return sceneObjects.Where(g => !g.destroyed && g.activeInHierarchy && g.tag == tag).ToArray();
        }

        /// <summary>Copies the object, its children and fresh instances of their components; messages wait for MakeLive.</summary>
        internal static GameObject CloneHierarchy(GameObject source, Dictionary<object, object> map)
        {
            var clone = new GameObject(source.name, true);
            clone._activeSelf = source._activeSelf;
            clone.layer = source.layer;
            clone.tag = source.tag;
            map[source] = clone;
            var st = source.transform;
            var ct = clone.transform;
            ct.localPosition = st.localPosition;
            ct.localRotation = st.localRotation;
            ct.localScale = st.localScale;
            map[st] = ct;
            foreach (var c in source.components)
            {
                if (c is Transform || c.destroyed) continue;
                var nc = (Component)Activator.CreateInstance(c.GetType(), true);
                nc.name = c.name;
                clone.AddClonedComponent(nc);
                map[c] = nc;
            }
            foreach (var child in st.children)
            {
                var cc = CloneHierarchy(child.gameObject, map);
                cc.transform.SetParent(ct, false);
            }
            return clone;
        }

        /// <summary>Turns an asset copy into a scene object and runs its activation messages.</summary>
        internal void MakeLive()
        {
            SetLive(this);
            Activate();
        }

        static void SetLive(GameObject go)
        {
            if (!go.isAsset) return;
            go.isAsset = false;
            sceneObjects.Add(go);
            foreach (var child in go.transform.children) SetLive(child.gameObject);
        }
    }
}
