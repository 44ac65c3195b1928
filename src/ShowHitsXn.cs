using UnityEngine;

/// <summary>
/// The combo counter: the hit count in digit sprites, an "X" sprite and the chain's total damage.
/// It hides itself when showHitsTime passes without a new hit.
/// </summary>
public class ShowHitsXn : BattleCommonEffect
{
    public ArtDigital m_Hits;
    public UISprite m_X;
    public UILabel m_Damage;

    private int m_HitsValue;
    private int m_MaxDigits;
    private int m_TotalDamage;

    public void InitHitsXn(int hitsValue, int hitsXnScale, int hitsSize, int xnSize, int spriteNumberID, float showHitsTime)
    {
        m_HitsValue = hitsValue;
        m_MaxDigits = hitsXnScale;
        m_Hits.m_Space = hitsSize;
        m_Hits.InitArtDigital(spriteNumberID);
        m_X.width = xnSize;
        m_X.height = xnSize;
        m_LifeTime = showHitsTime;
    }

    /// <summary>
    /// isNew starts a fresh chain at one hit; otherwise the hit and its damage are added.
    /// </summary>
    public void StartHits(int damage, bool isNew)
    {
        if (isNew)
        {
            m_HitsValue = 0;
            m_TotalDamage = 0;
        }
        m_HitsValue++;
        m_TotalDamage += damage;
        m_Hits.SetValue(m_HitsValue, m_MaxDigits);
        m_Damage.text = m_TotalDamage.ToString();
        Play();
    }
}
