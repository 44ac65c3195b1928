/// <summary>
/// Popup shown for the time its init call gives, then despawned.
/// </summary>
public class ShowRecovery : BattleCommonEffect
{
    public void initShowRecovery(float time)
    {
        m_LifeTime = time;
        Play();
    }
}
