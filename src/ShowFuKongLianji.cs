/// <summary>
/// The air-combo tip: each Show plays it with its effect at the set offset for the toggle time.
/// </summary>
public class ShowFuKongLianji : BattleCommonEffect
{
    private string m_EffectName;
    private float m_EffectX;
    private float m_EffectY;

    public void SetMaxToggleTime(float time)
    {
        m_LifeTime = time;
    }

    public void SetEffectName(string name, float x, float y)
    {
        m_EffectName = name;
        m_EffectX = x;
        m_EffectY = y;
    }

    public void Show()
    {
        Play();
        EffectManager.GetInstance().PlayUIEffect(gameObject, m_EffectName, m_LifeTime, false, m_EffectX, m_EffectY, 0);
    }
}
