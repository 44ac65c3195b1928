// Stands in for NGUI's UIScrollView: dragging moves its content (this transform) and the panel's clip offset the
// other way, so the panel's view slides over the content.
using UnityEngine;

public class UIScrollView : MonoBehaviour
{
    public enum Movement { Horizontal, Vertical }

    public Movement movement = Movement.Horizontal;
    bool mRemembered;
    Vector3 mStartPos;
    Vector2 mStartOffset;

    public UIPanel panel { get { return GetComponent<UIPanel>(); } }

    void Remember()
    {
        if (mRemembered) return;
        mRemembered = true;
        mStartPos = transform.localPosition;
        mStartOffset = panel != null ? panel.clipOffset : Vector2.zero;
    }

    public void MoveRelative(Vector3 relative)
    {
        Remember();
        transform.localPosition = transform.localPosition + relative;
        UIPanel p = panel;
        if (p != null) p.clipOffset = new Vector2(p.clipOffset.x - relative.x, p.clipOffset.y - relative.y);
    }

    // A drag step, kept to the allowed axis.
    public void Drag(Vector2 delta)
    {
        if (movement == Movement.Horizontal) delta.y = 0f;
        else if (movement == Movement.Vertical) delta.x = 0f;
        MoveRelative(new Vector3(delta.x, delta.y, 0f));
    }

    // Back to where the content sat before the first move.
    public void ResetPosition()
    {
        if (!mRemembered) return;
        transform.localPosition = mStartPos;
        if (panel != null) panel.clipOffset = mStartOffset;
    }
}
