// Stands in for NGUI's UIWidget: a drawn rectangle with depth, size, colour and the draw call its panel puts it in.
using UnityEngine;

public class UIWidget : MonoBehaviour
{
    public int depth;
    public int width = 100;
    public int height = 100;
    public Color color = Color.white;

    public float alpha
    {
        get { return color.a; }
        set { Color c = color; c.a = Mathf.Clamp01(value); color = c; }
    }

    public Vector2 localSize { get { return new Vector2(width, height); } }

    public UIPanel panel { get { return NGUITools.FindInParents<UIPanel>(gameObject); } }

    // The draw call the nearest panel batches this widget into; null while no panel holds it.
    public UIDrawCall drawCall
    {
        get
        {
            UIPanel p = panel;
            return p == null || !enabled ? null : p.GetDrawCall(depth);
        }
    }

    public virtual void MakePixelPerfect()
    {
        Vector3 p = transform.localPosition;
        transform.localPosition = new Vector3(Mathf.Round(p.x), Mathf.Round(p.y), p.z);
        transform.localScale = new Vector3(1f, 1f, transform.localScale.z);
    }
}
