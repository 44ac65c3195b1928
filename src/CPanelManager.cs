using UnityEngine;

/// <summary>
/// Holds the UI roots: the main scene's root (kept across scenes), the login screen's root, and the
/// camera of the root panels currently go under (none between scenes).
/// </summary>
public class CPanelManager : MonoBehaviour
{
    private static CPanelManager m_Instance;

    public GameObject MainRoot;
    public GameObject LoginRoot;
    public Camera MainUICamera;

    public static CPanelManager Instance
    {
        get
        {
            if (m_Instance == null)
            {
                GameObject go = new GameObject("CPanelManager");
                DontDestroyOnLoad(go);
                m_Instance = go.AddComponent<CPanelManager>();
            }
            return m_Instance;
        }
    }

    public void setRoot(GameObject root)
    {
        // The root may still be hidden here (SceneManager shows it right after).
        Camera[] cameras = root == null ? new Camera[0] : root.GetComponentsInChildren<Camera>(true);
        MainUICamera = cameras.Length == 0 ? null : cameras[0];
    }

    public void SetMainRoot(GameObject root)
    {
        MainRoot = root;
    }

    public void SetRootActive(bool active)
    {
        if (MainRoot != null)
        {
            MainRoot.SetActive(active);
        }
    }

    public void SetLoginActive(bool active)
    {
        if (LoginRoot != null)
        {
            LoginRoot.SetActive(active);
        }
    }
}
