/// <summary>
/// Popup shown for the time its init call gives, then despawned.
/// </summary>
public class ShowK_O : BattleCommonEffect
{
    public void initShowK_O(float time)
    {
        m_LifeTime = time;
        Play();
    }
}
