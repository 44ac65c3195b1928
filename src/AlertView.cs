using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Shows a short notice view on the tips layer (the shown UIRoot when there is none or it is hidden, as
/// the main scene's is during a battle); one instance per view name is reused.
/// </summary>
public class AlertView
{
    /// <summary>
    /// The notice hides itself after CloseDelay seconds (the callers' close type, "CLOSE_TIME").
    /// </summary>
    public const float CloseDelay = 2f;

    private static AlertView m_Instance;
    private Dictionary<string, GameObject> m_Views = new Dictionary<string, GameObject>();

    public static AlertView GetInstance()
    {
        if (m_Instance == null)
        {
            m_Instance = new AlertView();
        }
        return m_Instance;
    }

    public void Alert(string view, AlertInfo info, string closeType)
    {
        GameObject go;
        if (!m_Views.TryGetValue(view, out go) || go == null)
        {
            go = GameTools.LoadUI(view, false);
            GameObject layer = UIManager.GetInstance().TipsLayer;
            go.transform.parent = layer != null && layer.activeInHierarchy ? layer.transform : GameObject.Find("UIRoot").transform;
            go.transform.localPosition = Vector3.zero;
            go.transform.localScale = Vector3.one;
            go.AddMissingComponent<BattleCommonEffect>().m_LifeTime = CloseDelay;
            m_Views[view] = go;
        }
        go.GetComponentInChildren<UILabel>().text = info.Content;
        go.GetComponent<BattleCommonEffect>().Play();
    }
}
