/*
 * Drives startup as a chain of callbacks. The steps are an optional first zip upgrade, then
 * version config, then an upgrade or first-time init, an integrity check, common resource preload,
 * and finally Lua scripts, SDK login and table data. Start registers the first step,
 * StartResUpdate wires the remaining handlers in order, and Update ticks whichever manager the
 * current stage needs.
 */
using System.Collections.Generic;
using UnityEngine;

public class UpgradeComponent : MonoBehaviour
{
    public delegate void OnFinish();
    public OnFinish onFinish;

    private UpgradeManager    m_UpgradeManager;
    private CommonResPreLoadManager m_ResPreLoadManager;

    private bool m_VersionConfigLoaded = false;
    private bool m_FirstZipLoading = false;

    void Start()
    {
        m_UpgradeManager = new UpgradeManager();
        m_ResPreLoadManager = new CommonResPreLoadManager();
        VersionConfig.LoadFirstLoad();
        VersionConfig.onZipLoaded = delegate
        {
            if (VersionConfig.IsNeedLoadZip)
            {
                UpgradeTips.Instance.SetTips("检测资源");
                // StartResUpdate runs only after the first zip upgrade reports that it is done.
                m_UpgradeManager.onFinishFirstUpgrade = delegate
                {
                    StartResUpdate();
                };
                m_FirstZipLoading = true;
                m_UpgradeManager.QueryFirstUpgradeInfo();
            }
            else
            {
                StartResUpdate();
            }
        };
    }

    void StartResUpdate()
    {
        // This is cleared before m_VersionConfigLoaded can become true, so Update never ticks the
        // upgrade manager twice in one frame.
        m_FirstZipLoading = false;
        VersionConfig.Load();
        VersionConfig.onLoaded = delegate
        {
            m_VersionConfigLoaded = true;
            // Desktop and editor skip the first-time init branch and always query for package
            // upgrades.
            if (ResPathManager.StreamingPathLoad)
            {
                UpgradeTips.Instance.SetTips("检测更新");
                UpgradeTips.Instance.SetIsUpgrade(true);
                m_UpgradeManager.QueryPackageUpgradeInfo();
            }
            else if (VersionConfig.IsNeedInitRes)
            {
                UpgradeTips.Instance.SetTips("初始化");
                ResPathManager.LoadFilePaths();
                ResPathManager.onFilesLoaded = delegate(List<UpgradeFileInfo> infos)
                {
                    // On first run, the whole manifest goes to the upgrade manager without any
                    // upgrade query.
                    m_UpgradeManager.Init(infos);
                    UpgradeTips.Instance.SetTips("初始化完成");
                };
            }
            else
            {
                UpgradeTips.Instance.SetTips("检测更新");
                UpgradeTips.Instance.SetIsUpgrade(true);
                m_UpgradeManager.QueryPackageUpgradeInfo();
            }
        };

        m_UpgradeManager.onFinishUpgrade = delegate
        {
            m_UpgradeManager.IntegrityCheck();
        };
        m_UpgradeManager.onFinishIntegrityCheck = delegate
        {
            UpgradeTips.Instance.SetIsUpgrade(false);
            // Rescanning before preload lets GetResPathAuto and the atlas list see the files the
            // upgrade just wrote.
            ResPathManager.RefreshResDic();
            //加载图集工具
            m_ResPreLoadManager.Init();
        };
        m_ResPreLoadManager.onFinish = delegate 
        {
            //加载lua脚本
            ResManager.GetInstance().ReqAllLuaScript();
            
            //加载表格数据
            UpgradeTips.Instance.SetTips("数据加载中");
            
            // Login starts here only for an initialised SDK on a channel other than
            // ANDROID_TENCENT.
            if (SDKManager.GetInstance().IsSDK &&
                SDKManager.GetInstance().IsInit &&
                SDKManager.GetInstance().ChannelId != ChannelID.ANDROID_TENCENT)
            {
                SDKManager.GetInstance().Login();
            }
            GameApp.Instance.LoadExcelData(); 
        };
    }

    public void Destroy()
    {
        m_UpgradeManager.Destroy();
        m_UpgradeManager = null;
        m_ResPreLoadManager.Destroy();
        m_ResPreLoadManager = null;
        if (onFinish != null)
        {
            onFinish();
        }
        // Removes this component from its GameObject after onFinish has run.
        Destroy(this);
    }

    void Update()
    {
        if (m_FirstZipLoading)
        {
            m_UpgradeManager.Update();
        }
        if (m_VersionConfigLoaded)
        {
            m_UpgradeManager.Update();
        }
        // This is ticked every frame; the preload manager does nothing until its Init has run.
        if (m_ResPreLoadManager != null)
        {
            m_ResPreLoadManager.Update();
        }
    }
}
