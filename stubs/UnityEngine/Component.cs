// Stand-in for the Unity engine (UnityEngine): Component, Behaviour and MonoBehaviour — component access,
// enabled with OnEnable/OnDisable, coroutines (StartCoroutine), Invoke/InvokeRepeating/CancelInvoke,
// and the yield instructions (WaitForSeconds, WaitForEndOfFrame).
using System;
using System.Collections;

namespace UnityEngine
{
    public partial class Component : Object
    {
        internal GameObject go;
        internal bool awoken;
        public GameObject gameObject => go;
        public Transform transform => go.transform;
        internal override string GetName() => go.name;
        internal override void SetName(string value) { go.name = value; }
        public string tag { get => go.tag; set => go.tag = value; }
        public T GetComponent<T>() => go.GetComponent<T>();
        public Component GetComponent(Type type) => go.GetComponent(type);
        public T GetComponentInChildren<T>(bool includeInactive = false) => go.GetComponentInChildren<T>(includeInactive);
        public T[] GetComponentsInChildren<T>(bool includeInactive = false) => go.GetComponentsInChildren<T>(includeInactive);
    }

    public partial class Behaviour : Component
    {
        internal bool enabledField = true;
        internal bool live; // OnEnable called and no OnDisable since
        public bool enabled
        {
            get => enabledField;
            set
            {
                if (enabledField == value) return;
                enabledField = value;
                if (Engine.building || destroyed || !awoken || !go.activeInHierarchy) return;
                if (value) Engine.ActivateComponent(this); else Engine.DisableComponent(this);
            }
        }
    }

    public partial class MonoBehaviour : Behaviour
    {
        /// <summary>
        /// This stub has no StopCoroutine or StopAllCoroutines, which Unity's MonoBehaviour
        /// provides.
        /// </summary>
        internal bool started;

        // ---- coroutines ----
        public Coroutine StartCoroutine(IEnumerator routine) => Engine.StartCoroutine(this, routine);
        public Coroutine StartCoroutine(string methodName)
        {
            var m = Engine.FindMethod(GetType(), methodName, 0);
            if (m == null) { Debug.LogError("Coroutine '" + methodName + "' couldn't be started!"); return null; }
            return Engine.StartCoroutine(this, (IEnumerator)Engine.Invoke(m, this, null));
        }

        // ---- invokes ----
        public void Invoke(string methodName, float time) => Engine.invokes.Add(new Engine.InvokeEntry { owner = this, name = methodName, due = Engine.time + time, rate = -1 });
        public void InvokeRepeating(string methodName, float time, float repeatRate)
            => Engine.invokes.Add(new Engine.InvokeEntry { owner = this, name = methodName, due = Engine.time + time, rate = repeatRate });
        public void CancelInvoke() { foreach (var i in Engine.invokes) if (i.owner == this) i.cancelled = true; }
        public void CancelInvoke(string methodName) { foreach (var i in Engine.invokes) if (i.owner == this && i.name == methodName) i.cancelled = true; }
    }

    public partial class YieldInstruction { }

    public sealed partial class WaitForSeconds : YieldInstruction
    {
        internal float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public sealed partial class WaitForEndOfFrame : YieldInstruction { }

    /// <summary>A running coroutine.</summary>
    public sealed partial class Coroutine : YieldInstruction
    {
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        internal bool done, endOfFrame;
        internal double resumeAt;
        internal int lastFrame;
    }
}
