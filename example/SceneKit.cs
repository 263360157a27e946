// Helpers with which the example's scene builders make the objects that the engine's scenes would hold,
// set their inspector values and wire each button's onClick.
using UnityEngine;

public static class SceneKit
{
    /// <summary>A new object under parent at local (x, y); inactive when active is false.</summary>
    public static GameObject Obj(string name, Transform parent = null, float x = 0, float y = 0, bool active = true)
    {
        var go = new GameObject(name);
        if (parent != null) go.transform.SetParent(parent, false);
        go.transform.localPosition = new Vector3(x, y, 0);
        if (!active) go.SetActive(false);
        return go;
    }

    /// <summary>Adds a component and sets its inspector values: Add&lt;T&gt;(go, "field", value, "field2", value2).</summary>
    public static T Add<T>(GameObject go, params object[] pairs) where T : Component
    {
        return Set(go.AddComponent<T>(), pairs);
    }

    public static T Set<T>(T target, params object[] pairs)
    {
        for (int i = 0; i + 1 < pairs.Length; i += 2) Host.Set(target, (string)pairs[i], pairs[i + 1]);
        return target;
    }

    public static UILabel Label(string name, Transform parent, string text = "", float x = 0, float y = 0, bool active = true)
    {
        var lb = Add<UILabel>(Obj(name, parent, x, y, active));
        lb.text = text;
        return lb;
    }

    public static UISprite Sprite(string name, Transform parent, string spriteName = "", float x = 0, float y = 0, bool active = true)
    {
        var sp = Add<UISprite>(Obj(name, parent, x, y, active));
        sp.spriteName = spriteName;
        return sp;
    }

    /// <summary>A button whose onClick runs target's method (by name), as the inspector wires it.</summary>
    public static UIButton Button(string name, Transform parent, MonoBehaviour target, string method, float x = 0, float y = 0, bool active = true)
    {
        var go = Obj(name, parent, x, y, active);
        go.AddComponent<UISprite>();
        var btn = go.AddComponent<UIButton>();
        if (target != null) btn.onClick.Add(new EventDelegate(target, method));
        return btn;
    }

    /// <summary>The object at a path "A/B/C" from the scene roots, active or not; null when there is none.</summary>
    public static GameObject Find(string path)
    {
        int slash = path.IndexOf('/');
        foreach (var root in Host.Roots())
        {
            if (root.name != (slash < 0 ? path : path.Substring(0, slash))) continue;
            Transform t = slash < 0 ? root.transform : root.transform.Find(path.Substring(slash + 1));
            if (t != null) return t.gameObject;
        }
        return null;
    }

    /// <summary>A particle system (not drawn) on a new object.</summary>
    public static ParticleSystem Particle(string name, Transform parent, bool active = true)
    {
        return Obj(name, parent, active: active).AddComponent<ParticleSystem>();
    }
}
