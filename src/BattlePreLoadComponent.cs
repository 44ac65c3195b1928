/*
 * Runs the current scene's preload manager each frame and shows its progress as a percentage. Once
 * everything is loaded, it destroys the manager and tells SceneManager.
 */
using UnityEngine;

public class BattlePreLoadComponent : MonoBehaviour
{
    public UILabel m_Tips;

    private PreLoadInterface m_Manager;

    private void Start()
    {
        m_Manager = SceneManager.Instance.GetCurPreLoadManager();
        m_Manager.Start();
    }

    void Update()
    {
        if (m_Manager != null)
        {
            m_Tips.text = (m_Manager.Progress*100).ToString() + " %";

            if (!m_Manager.IsAllLoad)
            {
                m_Manager.Update();
            }
            else
            {
                m_Manager.Destroy();
                // Clearing the reference stops further updates, so PreLoadComplete is reported
                // only once.
                m_Manager = null;
                SceneManager.Instance.PreLoadComplete();
            }
        }

    }


}
