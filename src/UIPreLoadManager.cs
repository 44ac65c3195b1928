/// <summary>
/// Preload of the main scene: every view of the uiPrefab package, in one step.
/// </summary>
public class UIPreLoadManager : PreLoadInterface
{
    private bool m_Loaded;

    public float Progress
    {
        get { return m_Loaded ? 1f : 0f; }
    }

    public bool IsAllLoad
    {
        get { return m_Loaded; }
    }

    public void Start()
    {
        m_Loaded = false;
    }

    public void Update()
    {
        ResManager.GetInstance().ReqAllUiPrefab();
        m_Loaded = true;
    }

    public void Destroy()
    {
        // The views stay in ResManager's cache; nothing else is held.
    }
}
