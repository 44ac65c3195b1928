/*
 * Slides a tip showing a unit's avatar and skill name into place, holds it for a set time, then
 * snaps it back. Init must run first to configure the tween and hook its finish callback. The hold
 * timer in Update starts only after the slide ends.
 */
using UnityEngine;

public class PassiveSkillTips : MonoBehaviour
{
    public UISprite m_Avatar;
    public UILabel m_SkillName;
    public TweenPosition m_TweenPos;

    private float m_StayTime;
    private float m_StayPassTime;
    private bool m_IsTweenFinish = false;
    private bool m_IsShow;
    private Transform m_Transform;

    public void Init(Vector3 form, Vector3 to, float duration, float stayTime)
    {
        m_StayTime = stayTime;
        m_Transform = transform;
        m_TweenPos.from = form;
        m_TweenPos.to = to;
        m_TweenPos.duration = duration;
        m_TweenPos.enabled = false;
        EventDelegate.Add(m_TweenPos.onFinished, OnTweenPositionFinish);
    }

    public void OnTweenPositionFinish()
    {
        m_StayPassTime = 0;
        m_IsTweenFinish = true;
    }

    public void Show(string avatarName, string skillName)
    {
        if (m_IsShow)
        {
            // A new tip arriving while one is showing restarts the slide from its start position
            // instead of stacking.
            Reset();
        }
        m_Avatar.spriteName = avatarName;
        m_SkillName.text = skillName;
        m_TweenPos.PlayForward();

       EffectManager.GetInstance().PlayUIEffect(gameObject, "UI_BiShaJi_b", 2.0f, false, 0, -110, 0);

        m_IsShow = true;
    }

    /// <summary>
    /// Returns the tween to its from position and stops the hold timer until the next slide
    /// finishes.
    /// </summary>
    public void Reset()
    {
        m_IsTweenFinish = false;
        m_IsShow = false;
        m_TweenPos.ResetToBeginning();
    }

    void Update()
    {
        if (m_IsTweenFinish)
        {
            m_StayPassTime += Time.deltaTime;
            if (m_StayPassTime >= m_StayTime)
            {
                Reset();
            }
        }
    }
}
