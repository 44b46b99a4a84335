// Stand-in for NGUI's panels and layout (UIPanel, UIScrollView, UIDragScrollView, UITable, UIGrid, UICenterOnChild, UICenterOnClick, NGUITools): positions from the widgets' sizes, nothing clipped or drawn.
using System;
using System.Collections.Generic;
using UnityEngine;

public class UIPanel : MonoBehaviour
{
    public int depth;
    public float alpha = 1f;
    public Vector2 clipOffset;
    // Clip rectangle in the panel's space: centre and size; a zero size means the panel shows the whole screen.
    public Vector2 clipCenter;
    public Vector2 clipSize;

    public Vector2 GetViewSize() { return clipSize.x > 0f ? clipSize : new Vector2(Screen.width, Screen.height); }

    internal Vector2 GetViewCenter() { return clipCenter + clipOffset; }
}

public class UIScrollView : MonoBehaviour
{
    public enum Movement { Horizontal, Vertical }

    public Movement movement = Movement.Horizontal;

    public UIPanel panel { get { return GetComponent<UIPanel>(); } }

    public void MoveRelative(Vector3 relative)
    {
        transform.localPosition += relative;
        panel.clipOffset -= new Vector2(relative.x, relative.y);
    }

    // Shows the start of the content: its top (vertical) or left edge (horizontal) at the view's edge.
    public void ResetPosition() { Align(true); }

    /// <summary>
    /// instant is ignored and the move is immediate, unlike NGUI, which springs the panel into
    /// bounds over several frames when instant is false.
    /// </summary>
    public bool RestrictWithinBounds(bool instant) { return Align(false); }

    bool Align(bool toStart)
    {
        Vector2 min, max;
        if (!NGUITools.CalculateBounds(transform, transform, out min, out max)) return false;
        bool vert = movement == Movement.Vertical;
        float cMin = vert ? min.y : min.x, cMax = vert ? max.y : max.x;
        Vector2 size = panel.GetViewSize(), centre = panel.GetViewCenter();
        float half = (vert ? size.y : size.x) / 2f, c = vert ? centre.y : centre.x;
        float vMin = c - half, vMax = c + half, move = 0f;
        if (toStart || cMax - cMin < vMax - vMin) move = vert ? cMax - vMax : cMin - vMin;
        else if (vMax > cMax) move = cMax - vMax;
        else if (vMin < cMin) move = cMin - vMin;
        if (move == 0f) return false;
        MoveRelative(vert ? new Vector3(0f, -move, 0f) : new Vector3(-move, 0f, 0f));
        return true;
    }
}

/// <summary>
/// Empty here; NGUI's version forwards presses, drags and scrolls on its object to scrollView.
/// </summary>
public class UIDragScrollView : MonoBehaviour
{
    public UIScrollView scrollView;
}

public class UITable : MonoBehaviour
{
    public Vector2 padding;
    public bool repositionNow;

    void Start() { Reposition(); }

    void Update() { if (repositionNow) { repositionNow = false; Reposition(); } }

    // Active children by name, one under the other, each with padding around its widgets' bounds.
    public void Reposition()
    {
        float y = 0f;
        foreach (Transform t in NGUITools.ActiveChildren(transform, true))
        {
            Vector2 min, max;
            if (!NGUITools.CalculateBounds(t, t, out min, out max)) min = max = Vector2.zero;
            t.localPosition = new Vector3(padding.x - min.x, y - padding.y - max.y, t.localPosition.z);
            y -= max.y - min.y + padding.y * 2f;
        }
    }
}

/// <summary>
/// Lays out only a single row, while NGUI's grid also has a cell height, vertical arrangement and
/// wrapping after maxPerLine.
/// </summary>
public class UIGrid : MonoBehaviour
{
    public float cellWidth = 200f;

    void Start() { Reposition(); }

    // Active children in a row, one cell apart.
    public void Reposition()
    {
        int i = 0;
        foreach (Transform t in NGUITools.ActiveChildren(transform, false))
            t.localPosition = new Vector3(cellWidth * i++, 0f, t.localPosition.z);
    }
}

public class UICenterOnChild : MonoBehaviour
{
    public delegate void OnCenterCallback(GameObject centeredObject);

    public OnCenterCallback onCenter;
    [NonSerialized] GameObject mCentered;

    public GameObject centeredObject { get { return mCentered; } }

    // Centres the active child nearest to the middle of the view.
    public void Recenter()
    {
        UIScrollView sv = GetComponentInParent<UIScrollView>();
        Transform best = null;
        float bestDist = float.MaxValue;
        foreach (Transform t in NGUITools.ActiveChildren(transform, false))
        {
            float d = sv == null ? 0f : Offset(sv, t).sqrMagnitude;
            if (d < bestDist) { bestDist = d; best = t; }
        }
        if (best != null) CenterOn(best);
    }

    public void CenterOn(Transform target)
    {
        UIScrollView sv = GetComponentInParent<UIScrollView>();
        if (sv != null)
        {
            Vector2 off = Offset(sv, target);
            if (sv.movement == UIScrollView.Movement.Vertical) off.x = 0f; else off.y = 0f;
            // The scroll view moves at once; NGUI springs it to the child over several frames.
            sv.MoveRelative(new Vector3(-off.x, -off.y, 0f));
        }
        mCentered = target.gameObject;
        if (onCenter != null) onCenter(mCentered);
    }

    static Vector2 Offset(UIScrollView sv, Transform t)
    {
        Vector3 p = sv.transform.InverseTransformPoint(t.position);
        return new Vector2(p.x, p.y) - sv.panel.GetViewCenter();
    }
}

// A carousel item: a click centres the carousel on it.
public class UICenterOnClick : MonoBehaviour
{
    void OnClick()
    {
        UICenterOnChild center = GetComponentInParent<UICenterOnChild>();
        if (center != null) center.CenterOn(transform);
    }
}

public static class NGUITools
{
    public static void SetChildLayer(Transform t, int layer)
    {
        for (int i = 0; i < t.childCount; i++)
        {
            Transform child = t.GetChild(i);
            child.gameObject.layer = layer;
            SetChildLayer(child, layer);
        }
    }

    internal static List<Transform> ActiveChildren(Transform t, bool byName)
    {
        var list = new List<Transform>();
        for (int i = 0; i < t.childCount; i++)
            if (t.GetChild(i).gameObject.activeSelf) list.Add(t.GetChild(i));
        if (byName) list.Sort((a, b) => string.CompareOrdinal(a.name, b.name));
        return list;
    }

    // Bounds of the active widgets under content, in relativeTo's space.
    internal static bool CalculateBounds(Transform relativeTo, Transform content, out Vector2 min, out Vector2 max)
    {
        // Each widget is treated as centred on its position and unscaled, whereas NGUI takes the
        // widgets' corners, so their pivots count there.
        min = new Vector2(float.MaxValue, float.MaxValue);
        max = new Vector2(float.MinValue, float.MinValue);
        bool any = false;
        foreach (UIWidget w in content.GetComponentsInChildren<UIWidget>())
        {
            if (!w.enabled) continue;
            Vector3 p = relativeTo.InverseTransformPoint(w.transform.position);
            float hw = w.width / 2f, hh = w.height / 2f;
            min = new Vector2(Mathf.Min(min.x, p.x - hw), Mathf.Min(min.y, p.y - hh));
            max = new Vector2(Mathf.Max(max.x, p.x + hw), Mathf.Max(max.y, p.y + hh));
            any = true;
        }
        return any;
    }
}
