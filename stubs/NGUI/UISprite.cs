// Stands in for NGUI's UISprite: a widget showing one named sprite of an atlas, optionally filled in part.
using UnityEngine;

public class UISprite : UIWidget
{
    public UIAtlas atlas;
    public string spriteName;
    float mFillAmount = 1f;

    public float fillAmount
    {
        get { return mFillAmount; }
        set { mFillAmount = Mathf.Clamp01(value); }
    }

    // Sizes the widget to the sprite's pixels in its atlas, then snaps it to whole pixels.
    public override void MakePixelPerfect()
    {
        UISpriteData sp = atlas != null ? atlas.GetSprite(spriteName) : null;
        if (sp != null)
        {
            width = sp.width;
            height = sp.height;
        }
        base.MakePixelPerfect();
    }
}
