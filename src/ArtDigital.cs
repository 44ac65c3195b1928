using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// A number drawn with one sprite per digit; digit d uses the sprite named startId + d.
/// </summary>
public class ArtDigital : MonoBehaviour
{
    public float m_Space = 30f;
    private int m_StartId;
    private List<UISprite> m_Digits = new List<UISprite>();

    public void InitArtDigital(int startId)
    {
        m_StartId = startId;
    }

    /// <summary>
    /// Negative values show 0 and values beyond maxDigits show all nines. Returns the digits shown.
    /// </summary>
    public int SetValue(int value, int maxDigits)
    {
        long max = 1;
        for (int i = 0; i < maxDigits; i++)
        {
            max *= 10;
        }
        string number = System.Math.Min(System.Math.Max(value, 0L), max - 1).ToString();
        for (int i = 0; i < number.Length; i++)
        {
            if (i == m_Digits.Count)
            {
                GameObject go = new GameObject("Digit" + i);
                go.transform.parent = transform;
                go.transform.localScale = Vector3.one;
                m_Digits.Add(go.AddComponent<UISprite>());
            }
            UISprite digit = m_Digits[i];
            digit.spriteName = (m_StartId + number[i] - '0').ToString();
            digit.transform.localPosition = new Vector3((i - (number.Length - 1) / 2f) * m_Space, 0, 0);
            digit.gameObject.SetActive(true);
        }
        for (int i = number.Length; i < m_Digits.Count; i++)
        {
            m_Digits[i].gameObject.SetActive(false);
        }
        return number.Length;
    }
}
