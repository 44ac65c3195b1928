using System.Threading;
using Garvavik.Threading;
using Garvavik.Threading.Internal;
using UnityEngine;

/// <summary>
/// The start, on the first scene "denglu": resource paths, system config, upgrade URLs, then
/// UpgradeComponent (hot update, preload) which ends in LoadExcelData: the Lua scripts run and the
/// tables are parsed on a worker thread, the result taken back on the main thread.
/// </summary>
public class GameApp : MonoBehaviour
{
    public static GameApp Instance;

    /// <summary>
    /// True in the editor, which reads raw resources by path instead of bundles.
    /// </summary>
    public static bool IsResourceLoad = false;

    public GameState State = GameState.Login;

    public bool IsDataLoaded;

    private ExcelParseWorker m_Worker;

    void Awake()
    {
        Instance = this;
        DontDestroyOnLoad(gameObject);
        gameObject.AddComponent<MainThreadDispatchHelper>();
    }

    void Start()
    {
        SceneManager.Instance.Init(transform);
        UpgradeTips.Instance.SetTips("启动");
        ResPathManager.Init();
        SystemConfig.onLoaded = delegate
        {
            ResPathManager.InitUpgradeInfoURL();
            Debug.Log("Upgrade URLs: " + ResPathManager.QueryPackageUpgradeInfoURL + " " + ResPathManager.QueryIncrementUpgradeInfoURL);
            if (SDKManager.GetInstance().IsSDK)
            {
                SDKManager.GetInstance().Init();
            }
            gameObject.AddComponent<UpgradeComponent>();
        };
        SystemConfig.Load();
    }

    public void LoadExcelData()
    {
        mainLuaState.Start();
        ResManager.GetInstance().ReqResourcesPackage("GameData", string.Empty, delegate(AssetBundle ab)
        {
            m_Worker = new ExcelParseWorker(ab.Load("GameData", typeof(GameDataScriptable)) as GameDataScriptable);
            ExcelParseWorker worker = m_Worker;
            Thread thread = new Thread(delegate()
            {
                try
                {
                    worker.ExecuteThreadedWork();
                    MainThreadDispatcher.DispatchToMainThread(delegate { if (this != null) OnDataLoaded(); });
                }
                catch (System.Exception e)
                {
                    MainThreadDispatcher.DispatchToMainThread(delegate
                    {
                        Debug.LogError("Data parse failed: " + e);
                        UpgradeTips.Instance.SetTips("数据加载失败！");
                    });
                }
            });
            thread.IsBackground = true;
            thread.Start();
        });
    }

    private void OnDataLoaded()
    {
        m_Worker = null;
        IsDataLoaded = true;
        ResManager.GetInstance().ReleaseAssetbundle();
        UpgradeComponent upgrade = GetComponent<UpgradeComponent>();
        if (upgrade != null)
        {
            upgrade.Destroy();
        }
        UpgradeTips.Instance.SetTips("数据加载完成");
        UIManager.GetInstance().SendNotification("login", "SHOW_VIEW");
    }

    void OnDestroy()
    {
        if (m_Worker != null)
        {
            m_Worker.AbortThreadedWork();
        }
    }
}
