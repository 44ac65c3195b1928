// Stands in for NGUI's UIDragScrollView: drags on this object scroll the scroll view it sits in.
using UnityEngine;

public class UIDragScrollView : MonoBehaviour
{
    public UIScrollView scrollView;

    void OnDrag(Vector2 delta)
    {
        if (scrollView == null) scrollView = NGUITools.FindInParents<UIScrollView>(gameObject);
        if (scrollView != null && enabled) scrollView.Drag(delta);
    }
}
