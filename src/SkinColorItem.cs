/*
 * Tints every Renderer under a target transform toward a color over a duration, then restores the
 * original colors. ChangeColor collects the renderers, saves their material colors in the same
 * order and starts the effect. Update, called each frame, lerps each material toward the target.
 * Once any renderer's color equals the target, it puts back the saved colors by index.
 */
using System.Collections.Generic;
using UnityEngine;

public class SkinColorItem
{
    private List<Color> OriginColorList;

    private Color ToColor;

    private float LastTime;

    private Renderer[] SkinComponentList;

    public Transform Owner;

    private float CountTime;

    public bool IsStart;

    public void ChangeColor(Transform Target, Color _ToColor, float _LastTime = 0.5f)
    {
        Owner = Target;
        SkinComponentList = GetRenderComponentByTransform(Target);
        SaveOriginColor();
        ToColor = _ToColor;
        LastTime = _LastTime;
        IsStart = true;
    }

    public void Update()
    {
        if (IsStart)
        {
            bool reachedColor = false;
            // Each frame covers its share of the time left, so ToColor is reached after _LastTime.
            float remainTime = LastTime - CountTime;
            CountTime += Time.deltaTime;
            foreach (Renderer renderer in SkinComponentList)
            {
                // When the frame time covers the time left, the factor is at least 1. Color.Lerp
                // clamps it to 1, so the color lands exactly on ToColor.
                renderer.material.color = Color.Lerp(renderer.material.color, ToColor, Time.deltaTime / remainTime);
                if (renderer.material.color == ToColor)
                {
                    reachedColor = true;
                }
            }
            if (reachedColor)
            {
                IsStart = false;
                // Restoring by index relies on OriginColorList having been filled in
                // SkinComponentList order.
                int index = 0;
                foreach (Renderer renderer in SkinComponentList)
                {
                    renderer.material.color = OriginColorList[index];
                    index++;
                }
            }
        }
    }

    private Renderer[] GetRenderComponentByTransform(Transform Target)
    {
        return Target.GetComponentsInChildren<Renderer>();
    }

    private void SaveOriginColor()
    {
        OriginColorList = new List<Color>();
        foreach (Renderer renderer in SkinComponentList)
        {
            OriginColorList.Add(renderer.material.color);
        }
    }
}
