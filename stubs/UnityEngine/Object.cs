// Stand-in for the Unity engine (UnityEngine): Object — name, Destroy, DestroyImmediate, Instantiate (clones a
// GameObject tree with its components' serialized field values), and the null checks that treat destroyed objects
// as null.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public partial class Object
    {
        string objName;
        internal bool destroyed;

        public string name { get => GetName(); set => SetName(value); }
        internal virtual string GetName() => objName;
        internal virtual void SetName(string value) { objName = value; }
        public override string ToString() => IsNull(this) ? "null" : name + " (" + GetType().FullName + ")";

        internal static bool IsNull(Object o) => ReferenceEquals(o, null) || o.destroyed;
        public static implicit operator bool(Object o) => !IsNull(o);
        public static bool operator ==(Object a, Object b)
        {
            bool an = IsNull(a), bn = IsNull(b);
            return an || bn ? an && bn : ReferenceEquals(a, b);
        }
        public static bool operator !=(Object a, Object b) => !(a == b);

        // ---- destroy ----
        /// <summary>Takes effect at the end of the frame.</summary>
        public static void Destroy(Object obj)
        {
            if (!IsNull(obj)) Engine.destroys.Add(obj);
        }
        public static void DestroyImmediate(Object obj)
        {
            if (obj is GameObject go) Engine.DestroyNow(go);
            else if (obj is Component c) Engine.DestroyNow(c);
            else if (!ReferenceEquals(obj, null)) obj.destroyed = true;
        }

        // ---- instantiate ----
        public static T Instantiate<T>(T original) where T : Object => (T)(Object)Clone(original as GameObject);

        /// <summary>
        /// Only a GameObject is cloned here. A component handed to Instantiate reaches this method
        /// as null and throws. Unity would instead copy that component's whole GameObject and
        /// return the copy of the component.
        /// </summary>
        static GameObject Clone(GameObject src)
        {
            if (IsNull(src)) throw new ArgumentException("The Object you want to instantiate is null.");
            var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            var pairs = new List<(Component, Component)>();
            bool building = Engine.building;
            Engine.building = true; // no lifecycle while the tree is put together
            GameObject root;
            try
            {
                root = CopyTree(src, null, map, pairs);
                root.name = src.name + "(Clone)";
                foreach (var (from, to) in pairs) CopyFields(from, to, map);
            }
            finally { Engine.building = building; }
            if (building) foreach (var (_, to) in pairs) Engine.built.Add(to);
            else if (root.activeInHierarchy) Engine.Activate(root);
            return root;
        }

        static GameObject CopyTree(GameObject src, Transform parent, Dictionary<object, object> map, List<(Component, Component)> pairs)
        {
            var go = new GameObject(src.name);
            go.tag = src.tag;
            go.layer = src.layer;
            go.active = src.activeSelf;
            map[src] = go;
            map[src.transform] = go.transform;
            if (parent != null) go.transform.SetParent(parent, false);
            go.transform.localPosition = src.transform.localPosition;
            go.transform.localEulerAngles = src.transform.localEulerAngles;
            go.transform.localScale = src.transform.localScale;
            foreach (var c in src.comps)
            {
                if (c is Transform) continue;
                var n = (Component)Activator.CreateInstance(c.GetType(), true);
                go.Attach(n);
                if (c is Behaviour b) ((Behaviour)n).enabledField = b.enabledField;
                map[c] = n;
                pairs.Add((c, n));
            }
            foreach (Transform child in src.transform) CopyTree(child.gameObject, go.transform, map, pairs);
            return go;
        }

        /// <summary>Fields that Unity serializes: public or [SerializeField], not static, not [NonSerialized], not readonly.</summary>
        internal static IEnumerable<FieldInfo> SerializedFields(Type t)
        {
            var chain = new List<Type>();
            for (; t != null && t != typeof(object) && t != typeof(Object) && t != typeof(Component)
                   && t != typeof(Behaviour) && t != typeof(MonoBehaviour); t = t.BaseType) chain.Insert(0, t);
            foreach (var ct in chain)
                foreach (var f in ct.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (!f.IsDefined(typeof(NonSerializedAttribute)) && !f.IsInitOnly && (f.IsPublic || f.IsDefined(typeof(SerializeField), true))) yield return f;
        }

        static void CopyFields(object from, object to, Dictionary<object, object> map)
        {
            foreach (var f in SerializedFields(from.GetType())) f.SetValue(to, CopyValue(f.GetValue(from), map, 0));
        }

        static object CopyValue(object v, Dictionary<object, object> map, int depth)
        {
            if (v == null || v is string || v.GetType().IsValueType) return v;
            if (v is Object uo) return map.TryGetValue(uo, out var m) ? m : uo;
            if (depth > 10) return v;
            if (v is Array a)
            {
                var na = Array.CreateInstance(a.GetType().GetElementType(), a.Length);
                for (int i = 0; i < a.Length; i++) na.SetValue(CopyValue(a.GetValue(i), map, depth + 1), i);
                return na;
            }
            var t = v.GetType();
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
            {
                var nl = (IList)Activator.CreateInstance(t);
                foreach (var e in (IList)v) nl.Add(CopyValue(e, map, depth + 1));
                return nl;
            }
            if (t.IsDefined(typeof(SerializableAttribute), false) && !(v is Delegate))
            {
                var n = Activator.CreateInstance(t, true);
                foreach (var f in SerializedFields(t)) f.SetValue(n, CopyValue(f.GetValue(v), map, depth + 1));
                return n;
            }
            // A reference to any other class, such as a dictionary or a type without
            // [Serializable], is shared with the clone here. Unity does not serialize such fields,
            // so its clone does not receive the original's object.
            return v;
        }
    }
}
