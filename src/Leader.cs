using System.Collections;
using System.Collections.Generic;

/// <summary>
/// The player: profile, the cards taken into battle (CardList), the enemies of the coming battle
/// (EnemyList) and every hero card the tables define (AllHeroList).
/// </summary>
public class Leader
{
    private static Leader m_Instance;

    public static Leader Instance
    {
        get
        {
            if (m_Instance == null) m_Instance = new Leader();
            return m_Instance;
        }
    }

    public string PlayerName = "";
    public int Avartor;
    public int Level = 1;
    public int VIPLevel;
    public ArrayList CardList = new ArrayList();
    public ArrayList EnemyList = new ArrayList();
    public List<RoleCardInfo> AllHeroList = new List<RoleCardInfo>();
}
