/// <summary>
/// The world boss being fought; bossID keys GameData's WorldBossSkillsDictionary.
/// </summary>
public class WorldBossModel
{
    private static WorldBossModel m_Instance;

    public int bossID;

    public static WorldBossModel GetInstance()
    {
        if (m_Instance == null)
        {
            m_Instance = new WorldBossModel();
        }
        return m_Instance;
    }
}
