using UnityEngine;

/// <summary>
/// The start-up screen: a line of text telling what the start is doing, and a "版本更新" line shown
/// while the client checks or downloads updates. It is also the login scene's UI root.
/// </summary>
public class UpgradeTips : MonoBehaviour
{
    private static UpgradeTips m_Instance;
    private UILabel m_Tips;
    private UILabel m_Upgrade;

    public static UpgradeTips Instance
    {
        get
        {
            if (m_Instance == null)
            {
                GameObject go = new GameObject("UpgradeTips");
                DontDestroyOnLoad(go);
                m_Instance = go.AddComponent<UpgradeTips>();
                m_Instance.m_Tips = m_Instance.AddLabel("Tips");
                m_Instance.m_Upgrade = m_Instance.AddLabel("Upgrade");
                m_Instance.m_Upgrade.text = "版本更新";
                m_Instance.m_Upgrade.gameObject.SetActive(false);
                CPanelManager.Instance.LoginRoot = go;
            }
            return m_Instance;
        }
    }

    public void SetTips(string tips)
    {
        m_Tips.text = tips;
        Debug.Log("[UpgradeTips] " + tips);
    }

    public void SetIsUpgrade(bool isUpgrade)
    {
        m_Upgrade.gameObject.SetActive(isUpgrade);
    }

    private UILabel AddLabel(string name)
    {
        GameObject go = new GameObject(name);
        go.transform.parent = transform;
        return go.AddComponent<UILabel>();
    }
}
