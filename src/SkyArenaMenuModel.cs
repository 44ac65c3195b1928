/// <summary>
/// The sky-arena rival chosen on the arena screen; the battle header shows it.
/// </summary>
public class SkyArenaMenuModel
{
    private static SkyArenaMenuModel m_Instance;

    public string FighterName = string.Empty;
    public long FighterHead;
    public int enemyGs;

    public static SkyArenaMenuModel GetInstance()
    {
        if (m_Instance == null)
        {
            m_Instance = new SkyArenaMenuModel();
        }
        return m_Instance;
    }
}
