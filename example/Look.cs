// `look [NAME]`: what is on screen, one line an object with its path: label text, button (and whether enabled),
// sprite name, the child a scroll view is centred on, the world position of puzzle pieces, frame cells and tray slots,
// and the world position and colour (r g b) of each sprite drawn in the world (blocks, stars, hint blocks).
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;
using UnityEngine;

public static class Look
{
    public static void Print(TextWriter w, string name)
    {
        var tops = new List<GameObject>();
        if (name == null) { foreach (var r in Host.Roots()) if (r.activeInHierarchy) tops.Add(r); }
        else tops = Find(name);
        if (tops.Count == 0) w.WriteLine("no such object");
        foreach (var go in tops) Walk(w, go.transform, PathOf(go));
    }

    static void Walk(TextWriter w, Transform t, string path)
    {
        string line = Describe(t.gameObject);
        if (line.Length > 0) w.WriteLine(path + ":" + line);
        for (int i = 0; i < t.childCount; i++)
        {
            var c = t.GetChild(i);
            // an object scaled to nothing is not on screen
            if (c.gameObject.activeSelf && c.localScale.x != 0 && c.localScale.y != 0) Walk(w, c, path + "/" + c.name);
        }
    }

    static string Describe(GameObject go)
    {
        var sb = new StringBuilder();
        var lb = go.GetComponent<UILabel>();
        if (lb != null && !string.IsNullOrEmpty(lb.text)) sb.Append(" \"").Append(lb.text.Replace("\n", "\\n")).Append('"');
        var btn = go.GetComponent<UIButton>();
        if (btn != null) sb.Append(btn.isEnabled ? " [button]" : " [button, disabled]");
        var sp = go.GetComponent<UISprite>();
        if (sp != null && !string.IsNullOrEmpty(sp.spriteName)) sb.Append(" sprite ").Append(sp.spriteName);
        var center = go.GetComponent<UICenterOnChild>();
        if (center != null && center.centeredObject != null) sb.Append(" centred on ").Append(center.centeredObject.name);
        bool tagged = go.tag == "PIECE" || go.tag == "FRAME" || go.tag == "SELECT";
        var sr = go.GetComponent<SpriteRenderer>();
        if (tagged || sr != null)
        {
            var p = go.transform.position;
            if (tagged) sb.Append(' ').Append(go.tag);
            sb.Append(" at ").Append(Number(p.x)).Append(' ').Append(Number(p.y));
            if (sr != null) sb.Append(" colour ").Append(Number(sr.color.r)).Append(' ').Append(Number(sr.color.g)).Append(' ').Append(Number(sr.color.b));
        }
        return sb.ToString();
    }

    static string Number(float f) { return f.ToString("0.##", CultureInfo.InvariantCulture); }

    public static string PathOf(GameObject go)
    {
        string path = go.name;
        for (var p = go.transform.parent; p != null; p = p.parent) path = p.name + "/" + path;
        return path;
    }

    /// <summary>The active objects named NAME, or whose path ends with "A/B" when NAME is a path.</summary>
    public static List<GameObject> Find(string name)
    {
        var found = new List<GameObject>();
        var parts = name.Split('/');
        foreach (var r in Host.Roots()) if (r.activeInHierarchy) Collect(r.transform, parts, found);
        return found;
    }

    static void Collect(Transform t, string[] parts, List<GameObject> found)
    {
        if (t.name == parts[parts.Length - 1])
        {
            var p = t.parent;
            int i = parts.Length - 2;
            for (; i >= 0 && p != null && p.name == parts[i]; i--) p = p.parent;
            if (i < 0) found.Add(t.gameObject);
        }
        for (int i = 0; i < t.childCount; i++)
            if (t.GetChild(i).gameObject.activeSelf) Collect(t.GetChild(i), parts, found);
    }
}
