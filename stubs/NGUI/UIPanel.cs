// Stands in for NGUI's UIPanel: the widgets under it batched into draw calls by depth, from startingRenderQueue up,
// and an optional clip rectangle whose offset moves when the scroll view moves.
using System.Collections.Generic;
using UnityEngine;

public class UIPanel : MonoBehaviour
{
    public delegate void OnClippingMoved(UIPanel panel);

    public int startingRenderQueue = 3000;
    public UIDrawCall.Clipping clipping = UIDrawCall.Clipping.None;
    // Centre (x, y) and size (z, w) of the clip rectangle.
    public Vector4 baseClipRegion;
    public OnClippingMoved onClipMove;
    Vector2 mClipOffset;

    public Vector2 clipOffset
    {
        get { return mClipOffset; }
        set
        {
            if (mClipOffset.x == value.x && mClipOffset.y == value.y) return;
            mClipOffset = value;
            if (onClipMove != null) onClipMove(this);
        }
    }

    public Vector2 GetViewSize()
    {
        if (clipping != UIDrawCall.Clipping.None) return new Vector2(baseClipRegion.z, baseClipRegion.w);
        return new Vector2(Screen.width, Screen.height);
    }

    // The distinct depths of the enabled widgets this panel holds, lowest first: one draw call each.
    List<int> DrawDepths()
    {
        var depths = new List<int>();
        foreach (UIWidget w in GetComponentsInChildren<UIWidget>())
            if (w.enabled && w.panel == this && !depths.Contains(w.depth)) depths.Add(w.depth);
        depths.Sort();
        return depths;
    }

    public UIDrawCall GetDrawCall(int widgetDepth)
    {
        int i = DrawDepths().IndexOf(widgetDepth);
        return i < 0 ? null : new UIDrawCall { renderQueue = startingRenderQueue + i, depth = widgetDepth };
    }

    // The first render queue above every draw call of this panel: what is put there shows in front of its widgets.
    public int CurMaxRenderQ { get { return startingRenderQueue + DrawDepths().Count; } }
}
