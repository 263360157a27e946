// The host's program: boots the Game scene and runs typed commands, one a line (see Game.Run).
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine;

public static class Program
{
    public static int Main(string[] args)
    {
        string data = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "puzzle-garden");
        int w = 750, h = 1334;
        for (int i = 0; i + 1 < args.Length; i += 2)
        {
            if (args[i] == "--data") data = args[i + 1];
            else if (args[i] == "--screen")
            {
                var wh = args[i + 1].Split('x');
                w = int.Parse(wh[0]); h = int.Parse(wh[1]);
            }
            else { Console.Error.WriteLine("usage: Example [--data DIR] [--screen WxH]"); return 2; }
        }
        try
        {
            Console.Write(Game.Start(data, w, h));
            string line;
            while (!Game.Quitted && (line = Console.ReadLine()) != null)
            {
                if (Console.IsInputRedirected && line.Trim() != "") Console.WriteLine("> " + line);
                Console.Write(Game.Run(line));
            }
            if (!Game.Quitted) Console.Write(Game.Run("quit"));
            return 0;
        }
        catch (Exception e)
        {
            // what the game printed up to the fault, then the fault
            Console.Write(Game.Take());
            Console.Error.WriteLine(e);
            return 1;
        }
    }
}

/// <summary>The typed commands, for the program and for tests: Start boots the Game scene, Run does one command and returns what it printed.</summary>
public static class Game
{
    static readonly StringWriter buf = new StringWriter();
    public static bool Quitted { get; private set; }

    public static string Start(string dataDir, int width = 750, int height = 1334)
    {
        Directory.CreateDirectory(dataDir);
        Host.DataPath = dataDir;
        Host.ScreenWidth = width;
        Host.ScreenHeight = height;
        Host.Out = buf;
        Quitted = false;
        GameScene.Register();
        StageScenes.Register();
        Host.Boot("Game");
        Host.RunSeconds(1);
        return Take();
    }

    public static string Run(string command)
    {
        var a = command.Trim().Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
        if (a.Length == 0) return "";
        string arg = a.Length > 1 ? string.Join(" ", a.Skip(1)) : null;
        float x, y;
        switch (a[0])
        {
            case "tap" when arg != null: Tap(arg); Host.RunSeconds(1); break;
            case "touch" when Num(a, 1, out x) && Num(a, 2, out y): Mouse(x, y, true); Host.RunFrames(3); break;
            case "drag" when Num(a, 1, out x) && Num(a, 2, out y): Mouse(x, y, false); break;
            case "release": Host.MouseUp(); Host.RunSeconds(1); break;
            case "swipe" when a.Length > 2 && Num(a, a.Length - 1, out x): Swipe(string.Join(" ", a, 1, a.Length - 2), x); Host.RunSeconds(1); break;
            case "wait" when Num(a, 1, out x): Host.RunSeconds(x); break;
            case "pause": Host.Pause(true); break;
            case "resume": Host.Pause(false); Host.RunSeconds(1); break;
            case "look": Look.Print(buf, arg); break;
            case "quit": Host.Quit(); Quitted = true; break;
            default: buf.WriteLine("commands: tap NAME | touch X Y | drag X Y | release | swipe NAME DX | wait S | pause | resume | look [NAME] | quit"); break;
        }
        return Take();
    }

    static bool Num(string[] a, int i, out float v)
    {
        v = 0;
        return i < a.Length && float.TryParse(a[i], NumberStyles.Float, CultureInfo.InvariantCulture, out v);
    }

    /// <summary>What was printed since the last call, with runs of the same line folded into one.</summary>
    public static string Take()
    {
        var lines = buf.ToString().Split('\n');
        buf.GetStringBuilder().Clear();
        var sb = new System.Text.StringBuilder();
        for (int i = 0; i < lines.Length - 1; i++)
        {
            int n = 1;
            while (i + 1 < lines.Length - 1 && lines[i + 1] == lines[i]) { i++; n++; }
            sb.Append(lines[i].TrimEnd('\r')).Append(n > 1 ? " (x" + n + ")\n" : "\n");
        }
        return sb.ToString();
    }

    static void Tap(string name)
    {
        var found = Look.Find(name);
        if (found.Count == 0) { buf.WriteLine("no such object"); return; }
        // where names repeat, take the frontmost (last made) button that could take the tap
        var go = found.LastOrDefault(g => !Covered(g) && g.GetComponent<UIButton>() != null && g.GetComponent<UIButton>().isEnabled)
            ?? found.LastOrDefault(g => !Covered(g)) ?? found[0];
        if (found.Count > 1) buf.WriteLine("tap " + Look.PathOf(go));
        if (Covered(go) || !UICamera.Tap(go)) buf.WriteLine("refused");
    }

    /// <summary>
    /// Whether a full-screen blocker is in front of go: the title screen in front of all, PazzleUI.notTap in front of all
    /// but the dialogs, Common.background in front of all but the dialog contents.
    /// </summary>
    public static bool Covered(GameObject go)
    {
        var title = AppManager.Instance == null ? null : (GameObject)Host.Get(AppManager.Instance, "title");
        if (title != null && title.activeInHierarchy && !Under(go, title.transform)) return true;
        var common = GameManager.Instance == null ? null : GameManager.Instance.common;
        if (common == null) return false;
        var notTap = Pazzle.Instance.pazzleUI.notTap;
        if (notTap.activeInHierarchy && !Under(go, common.transform) && !Under(go, notTap.transform)) return true;
        return common.background.activeInHierarchy && !Under(go, (Transform)Host.Get(common, "dContents"));
    }

    static bool Under(GameObject go, Transform t)
    {
        for (var p = go.transform; p != null; p = p.parent) if (p == t) return true;
        return false;
    }

    static Vector3 mouse;

    /// <summary>touch: press at (x, y) in world units; drag: move there in a few steps, one a frame.</summary>
    static void Mouse(float x, float y, bool down)
    {
        Vector3 to = Camera.main.WorldToScreenPoint(new Vector3(x, y, 0));
        if (down) { mouse = to; Host.MouseDown(to); return; }
        const int steps = 5;
        var from = mouse;
        for (int i = 1; i <= steps; i++)
        {
            Host.MouseMove(Vector3.Lerp(from, to, i / (float)steps));
            Host.Frame();
        }
        mouse = to;
    }

    static void Swipe(string name, float dx)
    {
        var found = Look.Find(name);
        UIScrollView view = null;
        for (var t = found.Count == 0 ? null : found[0].transform; t != null && view == null; t = t.parent) view = t.GetComponent<UIScrollView>();
        if (view == null) buf.WriteLine("no such object");
        else if (Covered(view.gameObject) || !view.Drag(dx)) buf.WriteLine("refused");
    }
}
