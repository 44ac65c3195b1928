/*
 * Progress bar shown under a unit for a timed skill. Init must run before Show, which places the
 * bar 0.2 units below the unit, restarts it and activates it. Update fills the slider by elapsed
 * time and hides the bar when the time runs out. Break hides it early after showing a skill-break
 * mark.
 */
using UnityEngine;

public class SkillProgressBar : MonoBehaviour
{
    private Unit m_Unit;
    private UISlider m_Slider;
    private float m_LifeTime;
    private float m_PassTime;
    private Transform m_Transform;
    private bool m_IsShowCompleteEffect = false;
    private bool m_IsPause = false;

    public void Pause()
    {
        m_IsPause = true;
    }

    public void Resume()
    {
        m_IsPause = false;
    }

    public void Destroy()
    {
        m_Unit = null;
        m_Slider = null;
        m_Transform = null;
    }

    void Update()
    {
        if (m_IsPause)
        {
            return;
        }
        m_PassTime += Time.deltaTime;
        m_Slider.value = m_PassTime / m_LifeTime;
        // The shine starts 0.7 seconds before the end and lasts 0.7 seconds, so with a 3-second
        // life it begins at 2.3 seconds. A life shorter than 0.7 seconds starts it on the first
        // frame.
        if (m_PassTime > m_LifeTime - 0.7f && !m_IsShowCompleteEffect)
        {
            m_IsShowCompleteEffect = true;
            EffectManager.GetInstance().PlayUIEffect(gameObject, "Prefab_BarShining", 0.7f, false, 0, 0, 0);
        }

        if (m_PassTime >= m_LifeTime)
        {
            Hide();
        }
    }

    public void Init(Unit unit)
    {
        m_Unit = unit;
        m_Unit.SkillProgressBar = this;
        m_Slider = GetComponent<UISlider>();
        m_Transform = transform;
        gameObject.SetActive(false);
    }

    public void Show(float lifeTime)
    {
        Vector3 position = m_Unit.GetPosition();
        position.y -= 0.2f;
        m_Transform.position = BattleApp.Instance.WorldToUIPostion(position);
        m_LifeTime = lifeTime;
        m_PassTime = 0;
        m_IsShowCompleteEffect = false;
        m_Slider.value = 0;
        gameObject.SetActive(true);
        m_IsPause = false;
    }

    public void Hide()
    {
        gameObject.SetActive(false);
        m_IsPause = true;
    }

    public void Break()
    {
        BattleUIManager.Instance.ShowSkillBreak(m_Unit.transform.position);
        Hide();
    }
}
