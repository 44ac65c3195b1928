using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The lineup screen: which hero (by index in the hero list) stands on which field position, at most
/// m_MaxHeroOnFieldNum of them. m_Positions are the slots portraits are dropped on.
/// </summary>
public class LineupActivityHandler : MonoBehaviour
{
    public int m_MaxHeroOnFieldNum = 5;
    public Transform[] m_Positions = new Transform[0];

    private Dictionary<int, int> m_HeroOnPos = new Dictionary<int, int>();

    public int getCurHeroOnFieldNum()
    {
        return m_HeroOnPos.Count;
    }

    public int getMaxHeroOnFieldNum()
    {
        return m_MaxHeroOnFieldNum;
    }

    /// <summary>
    /// Puts the hero on the position, taking it off its old position and replacing whoever stood there.
    /// </summary>
    public void getHeroPortrait(int heroListIndex, int id, int posId)
    {
        foreach (KeyValuePair<int, int> pair in m_HeroOnPos)
        {
            if (pair.Value == heroListIndex)
            {
                m_HeroOnPos.Remove(pair.Key);
                break;
            }
        }
        m_HeroOnPos[posId] = heroListIndex;
    }

    public bool IsOnField(int heroListIndex)
    {
        return m_HeroOnPos.ContainsValue(heroListIndex);
    }

    /// <summary>
    /// The position whose slot is the object or holds it; -1 when it is none of them.
    /// </summary>
    public int getPosId(GameObject surface)
    {
        for (Transform t = surface != null ? surface.transform : null; t != null; t = t.parent)
        {
            int index = System.Array.IndexOf(m_Positions, t);
            if (index >= 0)
            {
                return index;
            }
        }
        return -1;
    }
}
