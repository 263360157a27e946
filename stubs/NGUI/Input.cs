// Stand-in for NGUI: taps (UICamera, UIButton, EventDelegate) and sideways drags (UIScrollView, UICenterOnChild).
// The host calls UICamera.Tap and UIScrollView.Drag in place of touches.
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

/// <summary>A method, or a component and a method name (any access), that Execute runs.</summary>
public class EventDelegate
{
    public delegate void Callback();

    Callback callback;
    MonoBehaviour target;
    string methodName;

    public EventDelegate(Callback call) { callback = call; }

    public EventDelegate(MonoBehaviour target, string methodName)
    {
        this.target = target;
        this.methodName = methodName;
    }

    public bool Execute()
    {
        if (callback != null) { callback(); return true; }
        if (target == null) return false;
        for (Type t = target.GetType(); t != null; t = t.BaseType)
        {
            MethodInfo m = t.GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
            if (m != null) { m.Invoke(target, null); return true; }
        }
        throw new MissingMethodException(target.GetType().Name, methodName);
    }

    /// <summary>Runs each in order; the list may change while it runs.</summary>
    public static void Execute(List<EventDelegate> list)
    {
        if (list == null) return;
        for (int i = 0; i < list.Count; i++) list[i]?.Execute();
    }
}

public class UIButton : MonoBehaviour
{
    /// <summary>The button whose onClick is running.</summary>
    public static UIButton current;

    static UIButton() { Host.OnReset += () => current = null; }

    /// <summary>A disabled button takes no taps.</summary>
    public bool isEnabled = true;
    public List<EventDelegate> onClick = new List<EventDelegate>();

    string normal;
    Color defColor = Color.white;

    /// <summary>The sprite shown in the normal state: the UISprite on this object shows it.</summary>
    public string normalSprite
    {
        get
        {
            UISprite sp = GetComponent<UISprite>();
            return normal ?? (sp != null ? sp.spriteName : null);
        }
        set
        {
            normal = value;
            UISprite sp = GetComponent<UISprite>();
            if (sp != null) sp.spriteName = value;
        }
    }

    public Color defaultColor
    {
        get { return defColor; }
        set
        {
            defColor = value;
            UIWidget w = GetComponent<UIWidget>();
            if (w != null) w.color = value;
        }
    }

    void OnClick()
    {
        if (!isEnabled) return;
        UIButton prev = current;
        current = this;
        EventDelegate.Execute(onClick);
        current = prev;
    }
}

public class UICamera : MonoBehaviour
{
    public class MouseOrTouch
    {
        public GameObject current;
    }

    /// <summary>Gets every event after the object it was meant for.</summary>
    public static GameObject genericEventHandler;
    public static GameObject selectedObject;
    public static MouseOrTouch currentTouch = new MouseOrTouch();

    static UICamera()
    {
        Host.OnReset += () =>
        {
            genericEventHandler = null;
            selectedObject = null;
            currentTouch.current = null;
        };
    }

    /// <summary>
    /// A tap on go: OnPress(true), OnPress(false), OnClick, each to go and then to genericEventHandler.
    /// If something else was selected during OnPress(true) there is no OnClick. False when refused
    /// (go inactive, or its UIButton disabled).
    /// </summary>
    public static bool Tap(GameObject go)
    {
        if (go == null || !go.activeInHierarchy) return false;
        UIButton btn = go.GetComponent<UIButton>();
        if (btn != null && !btn.isEnabled) return false;
        currentTouch.current = go;
        selectedObject = go;
        Notify(go, "OnPress", true);
        bool click = selectedObject == go;
        Notify(go, "OnPress", false);
        if (click) Notify(go, "OnClick", null);
        currentTouch.current = null;
        return true;
    }

    static void Notify(GameObject go, string message, object arg)
    {
        Send(go, message, arg);
        GameObject h = genericEventHandler;
        if (h != null && h != go) Send(h, message, arg);
    }

    static void Send(GameObject go, string message, object arg)
    {
        if (arg == null) go.SendMessage(message);
        else go.SendMessage(message, arg);
    }
}

public class UIScrollView : MonoBehaviour
{
    public delegate void OnDragNotification();

    public OnDragNotification onDragStarted;
    public OnDragNotification onDragFinished;
    public OnDragNotification onStoppedMoving;

    /// <summary>
    /// A sideways drag by dx: onDragStarted, the view (and its panel's clip) moves, onDragFinished; then a
    /// UICenterOnChild on the view or under it centres the child nearest where the drag left it, else onStoppedMoving.
    /// False when the view is disabled or hidden.
    /// </summary>
    public bool Drag(float dx)
    {
        if (!enabled || !gameObject.activeInHierarchy) return false;
        onDragStarted?.Invoke();
        Move(transform.localPosition.x + dx);
        // the child nearest where the drag left the view: a move that onDragFinished starts does not end before this centring
        UICenterOnChild center = GetComponentInChildren<UICenterOnChild>();
        Transform nearest = center != null ? center.Nearest() : null;
        onDragFinished?.Invoke();
        if (nearest != null) center.CenterOn(nearest);
        else onStoppedMoving?.Invoke();
        return true;
    }

    /// <summary>Puts the view at local x; the panel's clip moves the other way.</summary>
    internal void Move(float x)
    {
        Vector3 p = transform.localPosition;
        float dx = x - p.x;
        p.x = x;
        transform.localPosition = p;
        UIPanel panel = GetComponent<UIPanel>();
        if (panel != null)
        {
            Vector2 c = panel.clipOffset;
            c.x -= dx;
            panel.clipOffset = c;
        }
    }
}

/// <summary>Centres one of its children in the scroll view it is on or under.</summary>
public class UICenterOnChild : MonoBehaviour
{
    public delegate void OnCenterCallback();

    public OnCenterCallback onFinished;
    public GameObject centeredObject;

    UIScrollView View
    {
        get
        {
            for (Transform t = transform; t != null; t = t.parent)
            {
                UIScrollView sv = t.GetComponent<UIScrollView>();
                if (sv != null) return sv;
            }
            return null;
        }
    }

    void OnEnable() { Recenter(); }

    /// <summary>Centres the active child nearest the middle of the view.</summary>
    public void Recenter()
    {
        Transform best = Nearest();
        if (best != null) CenterOn(best);
    }

    internal Transform Nearest()
    {
        UIScrollView sv = View;
        Transform best = null;
        float bestDist = float.MaxValue;
        for (int i = 0; i < transform.childCount; i++)
        {
            Transform c = transform.GetChild(i);
            if (!c.gameObject.activeSelf) continue;
            float d = Mathf.Abs(sv.transform.InverseTransformPoint(c.position).x + sv.transform.localPosition.x);
            if (d < bestDist) { bestDist = d; best = c; }
        }
        return best;
    }

    public void CenterOn(Transform child)
    {
        UIScrollView sv = View;
        float x = sv.transform.InverseTransformPoint(child.position).x;
        sv.Move(-x);
        UIPanel panel = sv.GetComponent<UIPanel>();
        if (panel != null) panel.clipOffset = new Vector2(x, panel.clipOffset.y);
        centeredObject = child.gameObject;
        onFinished?.Invoke();
        sv.onStoppedMoving?.Invoke();
    }
}
