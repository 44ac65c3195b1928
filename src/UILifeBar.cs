using UnityEngine;

/// <summary>
/// A health gauge: Value (0..1) fills the front sprite, Alpha (0..1) fades every widget of the bar.
/// </summary>
public class UILifeBar : MonoBehaviour
{
    public UISprite m_Front;
    private float m_Alpha = 1f;

    public float Value
    {
        get { return m_Front.fillAmount; }
        set { m_Front.fillAmount = Mathf.Clamp01(value); }
    }

    public float Alpha
    {
        get { return m_Alpha; }
        set
        {
            m_Alpha = Mathf.Clamp01(value);
            foreach (UIWidget widget in GetComponentsInChildren<UIWidget>(true))
            {
                widget.alpha = m_Alpha;
            }
        }
    }
}
