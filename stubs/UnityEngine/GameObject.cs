// Stand-in for the Unity engine (UnityEngine): GameObject — name, tag, layer, active state, components
// (Get/Add), SendMessage, Find / FindGameObjectWithTag.
using System;
using System.Collections.Generic;
using UnityEngine.SceneManagement;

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
        public Scene scene => new Scene(sceneData);
        public GameObject gameObject => this;

        public GameObject() : this("New Game Object") { }
        public GameObject(string name, params Type[] components)
        {
            this.name = name;
            sceneData = Engine.loadingScene ?? Engine.activeScene;
            transform = new Transform();
            Attach(transform);
            Engine.objects.Add(this);
            foreach (var t in components) AddComponent(t);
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
        public T[] GetComponents<T>()
        {
            var list = new List<T>();
            foreach (var c in comps) if (c is T t) list.Add(t);
            return list.ToArray();
        }
        public Component[] GetComponents(Type type)
        {
            var list = new List<Component>();
            foreach (var c in comps) if (type.IsInstanceOfType(c)) list.Add(c);
            return list.ToArray();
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
        public T GetComponentInParent<T>()
        {
            for (var t = transform; t != null; t = t.parentT)
                if (t.gameObject.activeInHierarchy) { var c = t.gameObject.GetComponent<T>(); if (c != null) return c; }
            return default;
        }

        // ---- messages ----
        public void SendMessage(string methodName) => Send(methodName, false, null);
        public void SendMessage(string methodName, object value) => Send(methodName, true, value);
        public void SendMessage(string methodName, object value, SendMessageOptions options) => Send(methodName, true, value);
        public void SendMessage(string methodName, SendMessageOptions options) => Send(methodName, false, null);
        void Send(string methodName, bool hasArg, object value)
        {
            if (destroyed || !activeInHierarchy) return;
            foreach (var c in comps.ToArray())
                if (!c.destroyed) Engine.Call(c, methodName, hasArg, value);
        }

        // ---- find ----
        public static GameObject Find(string name)
        {
            bool rooted = name.StartsWith("/");
            string[] parts = name.TrimStart('/').Split('/');
            foreach (var go in Engine.objects)
            {
                if (go.destroyed || !go.activeInHierarchy) continue;
                var t = go.transform;
                bool ok = true;
                for (int i = parts.Length - 1; i >= 0 && ok; i--, t = t?.parentT) ok = t != null && t.gameObject.name == parts[i];
                if (ok && (!rooted || t == null)) return go;
            }
            return null;
        }
        public static GameObject FindGameObjectWithTag(string tag)
        {
            foreach (var go in Engine.objects) if (!go.destroyed && go.tagName == tag && go.activeInHierarchy) return go;
            return null;
        }
        public static GameObject FindWithTag(string tag) => FindGameObjectWithTag(tag);
        public static GameObject[] FindGameObjectsWithTag(string tag)
        {
            var list = new List<GameObject>();
            foreach (var go in Engine.objects) if (!go.destroyed && go.tagName == tag && go.activeInHierarchy) list.Add(go);
            return list.ToArray();
        }
    }

    public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }
}
