/// <summary>
/// Popup shown for the time its init call gives, then despawned.
/// </summary>
public class ShowDisrupt : BattleCommonEffect
{
    public void initShowDisrupt(float time)
    {
        m_LifeTime = time;
        Play();
    }
}
