using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The lineup screen: which hero (by index in the hero list) stands on which field position, at most
/// m_MaxHeroOnFieldNum of them.
/// </summary>
public class LineupActivityHandler : MonoBehaviour
{
    public int m_MaxHeroOnFieldNum = 5;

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
}
