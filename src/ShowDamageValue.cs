using UnityEngine;

/// <summary>
/// A number in digit sprites that drifts by (x, y, z) over its time, then despawns.
/// </summary>
public class ShowDamageValue : BattleCommonEffect
{
    public ArtDigital m_Digital;
    private Vector3 m_From;
    private Vector3 m_Move;

    public void initShowDamageValue(int value, int spriteId, float time, float x, float y, float z)
    {
        m_Digital.InitArtDigital(spriteId);
        m_Digital.SetValue(value, 9);
        m_From = transform.localPosition;
        m_Move = new Vector3(x, y, z);
        m_LifeTime = time;
        Play();
    }

    protected override void OnTick(float progress)
    {
        transform.localPosition = m_From + m_Move * progress;
    }
}
