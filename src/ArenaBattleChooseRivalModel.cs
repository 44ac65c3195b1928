/// <summary>
/// The ladder rival chosen on the ladder screen; the battle header shows it.
/// </summary>
public class ArenaBattleChooseRivalModel
{
    private static ArenaBattleChooseRivalModel m_Instance;

    public string fighter_name = string.Empty;
    public long fighter_head;
    public int enemyGs;

    public static ArenaBattleChooseRivalModel GetInstance()
    {
        if (m_Instance == null)
        {
            m_Instance = new ArenaBattleChooseRivalModel();
        }
        return m_Instance;
    }
}
