/// <summary>
/// Popup shown for the time its init call gives, then despawned.
/// </summary>
public class ShowImmune : BattleCommonEffect
{
    public void initShowImmune(float time)
    {
        m_LifeTime = time;
        Play();
    }
}
