// Stand-in for the Unity engine (UnityEngine): GameObject — name, tag, layer, active state, components
// (Get/Add), SendMessage, FindGameObjectWithTag.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed partial class GameObject : Object
    {
        internal readonly List<Component> comps = new List<Component>();
        internal bool active = true, dying;
        internal SceneData sceneData;
        string tagName = "Untagged";
        public Transform transform { get; }
        public int layer { get; set; }
        public string tag { get => tagName; set => tagName = value; }
        public GameObject gameObject => this;

        public GameObject(string name)
        {
            this.name = name;
            sceneData = Engine.loadingScene ?? Engine.activeScene;
            transform = new Transform();
            Attach(transform);
            Engine.objects.Add(this);
        }

        public bool activeSelf => active;
        public bool activeInHierarchy
        {
            get
            {
                for (var t = transform; t != null; t = t.parentT) if (!t.gameObject.active) return false;
                return true;
            }
        }

        public void SetActive(bool value)
        {
            if (active == value || destroyed) return;
            bool before = activeInHierarchy;
            active = value;
            if (Engine.building || before == activeInHierarchy) return;
            if (value) Engine.Activate(this); else Engine.Deactivate(this);
        }

        public bool CompareTag(string t) => tagName == t;

        internal void Attach(Component c)
        {
            c.go = this;
            comps.Add(c);
            if (!(c is Transform)) Engine.comps.Add(c);
        }

        internal void SetScene(SceneData s)
        {
            sceneData = s;
            foreach (Transform child in transform) child.gameObject.SetScene(s);
        }

        // ---- components ----
        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));
        public Component AddComponent(Type type)
        {
            var c = (Component)Activator.CreateInstance(type, true);
            Attach(c);
            if (Engine.building) Engine.built.Add(c);
            else if (activeInHierarchy) Engine.ActivateComponent(c);
            return c;
        }

        public T GetComponent<T>()
        {
            foreach (var c in comps) if (c is T t) return t;
            return default;
        }
        public Component GetComponent(Type type)
        {
            foreach (var c in comps) if (type.IsInstanceOfType(c)) return c;
            return null;
        }
        /// <summary>Self and descendants, depth-first pre-order; inactive ones only with includeInactive.</summary>
        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            var list = new List<T>();
            Collect(this, includeInactive, list);
            return list.ToArray();
        }
        static void Collect<T>(GameObject go, bool includeInactive, List<T> list)
        {
            if (!includeInactive && !go.activeInHierarchy) return;
            foreach (var c in go.comps) if (c is T t) list.Add(t);
            foreach (var child in go.transform.children) Collect(child.gameObject, includeInactive, list);
        }
        public T GetComponentInChildren<T>(bool includeInactive = false)
        {
            var all = GetComponentsInChildren<T>(includeInactive);
            return all.Length > 0 ? all[0] : default;
        }

        // ---- messages ----
        public void SendMessage(string methodName) => Send(methodName, false, null);
        public void SendMessage(string methodName, object value) => Send(methodName, true, value);
        void Send(string methodName, bool hasArg, object value)
        {
            if (destroyed || !activeInHierarchy) return;
            foreach (var c in comps.ToArray())
                if (!c.destroyed) Engine.Call(c, methodName, hasArg, value);
        }

        // ---- find ----
        public static GameObject FindGameObjectWithTag(string tag)
        {
            foreach (var go in Engine.objects) if (!go.destroyed && go.tagName == tag && go.activeInHierarchy) return go;
            return null;
        }
    }
}
