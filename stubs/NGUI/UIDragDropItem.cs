// Stands in for NGUI's UIDragDropItem: an object that a drag (allowed by its restriction) picks up and moves until
// the release. While it is dragged, its drag-scroll-view does not scroll.
using UnityEngine;

public class UIDragDropItem : MonoBehaviour
{
    public enum Restriction { None, Horizontal, Vertical }

    public Restriction restriction = Restriction.None;
    bool mDragging;

    void OnDrag(Vector2 delta)
    {
        if (!enabled) return;
        if (!mDragging)
        {
            if (restriction == Restriction.Horizontal && Mathf.Abs(delta.x) < Mathf.Abs(delta.y)) return;
            if (restriction == Restriction.Vertical && Mathf.Abs(delta.y) < Mathf.Abs(delta.x)) return;
            mDragging = true;
            SetScrollEnabled(false);
        }
        transform.localPosition = transform.localPosition + new Vector3(delta.x, delta.y, 0f);
    }

    void OnPress(bool isPressed)
    {
        if (isPressed || !mDragging) return;
        mDragging = false;
        SetScrollEnabled(true);
    }

    void SetScrollEnabled(bool value)
    {
        UIDragScrollView dsv = GetComponent<UIDragScrollView>();
        if (dsv != null) dsv.enabled = value;
    }
}
