/*
 * Loads the common startup resources one at a time from a queue that Init builds, and shows
 * percent progress in the upgrade tips. Init fills the queue and starts the first item. On each
 * Update, once the current item reports loaded, the next item is taken off the front. When the
 * queue is empty, onFinish is invoked. Some items carry callbacks that hand the loaded bundle to
 * ResManager or AtlasLibrary.
 */
using System.Collections.Generic;
using UnityEngine;

public class CommonResPreLoadManager
{
    public delegate void OnFinishPreLoad();
    public OnFinishPreLoad onFinish;

    private List<LoadItem> m_LoadFiles;
    private LoadItem m_CurLoad;

    private bool m_Runnable = false;
    private bool m_IsBusy = false;
    private float m_TotalCount;
    private string m_Progress;

    /// <summary>
    /// 初始化
    /// </summary>
    public void Init()
    {
        GameApp.Instance.State = GameState.ResLoad;
        m_LoadFiles = new List<LoadItem>();
        // 核心资源
        m_LoadFiles.Add(new LoadItem("cuyuan1", ResType.UIDependRes, null));
        m_LoadFiles.Add(new LoadItem("CommonScripts1", ResType.UIDependRes, null));
        m_LoadFiles.Add(new LoadItem("CommonShaders", ResType.UIDependRes, null));
        m_LoadFiles.Add(new LoadItem("luaScripts", ResType.ScriptPackage, null));
        // 配置信息
        m_LoadFiles.Add(new LoadItem(ResPathManager.GetResPathAuto(string.Empty, "AtlasConfig.txt"), ResType.Config, AtlasLibrary.GetInstance().LoadComplete));
        
        // 图片集
        var atlasDic = ResPathManager.GetAllFileByPath(ResPathManager.UiAtlasPath);
        foreach (var atlas in atlasDic.Keys) 
        {
            // Keeps the part before the first dot, so "common.ab" queues "common". The names come
            // from the atlas folder entries that ResPathManager recorded on disk.
            var atlasName = atlas.Split ('.') [0];
            m_LoadFiles.Add(new LoadItem(atlasName, ResType.UIAtalas, null));
        }
        
        // 预设组
        m_LoadFiles.Add(new LoadItem("uiPrefab", ResType.UIPackage, null));
        m_LoadFiles.Add(new LoadItem("uiTex", ResType.UITexPackage, delegate(object bundle)
        {
            ResManager.GetInstance().RegisterUITexAB((AssetBundle)bundle);
        }));
        m_LoadFiles.Add(new LoadItem("battleTex", ResType.ModelTexPackage, delegate(object bundle)
        {
            ResManager.GetInstance().RegisterBattleTexAB((AssetBundle)bundle);
        }));
        // 声音组
        m_LoadFiles.Add(new LoadItem("audio", ResType.AudioPackage, delegate (object bundle)
        {
            ResManager.GetInstance().RegisterAudioAB((AssetBundle)bundle);
        }));
        m_TotalCount = m_LoadFiles.Count;
        // Next runs before m_Runnable is set, so Update never sees a null m_CurLoad. The queue
        // cannot be empty here because the fixed items are always added.
        Next();
        m_Runnable = true;
    }

    public void Update()
    {
        // m_Runnable is checked first, so calls made before Init return without touching the
        // still-null m_CurLoad.
        if (!m_Runnable || m_IsBusy || !m_CurLoad.IsLoaded)
        {
            return;
        }
        if (m_LoadFiles.Count > 0)
        {
            Next();
        }
        else
        {
            if (null != onFinish)
            {
                onFinish();
                m_Runnable = false;
            }
        }
    }

    private void Next()
    {
        m_CurLoad = m_LoadFiles[0];
        m_LoadFiles.RemoveAt(0);
        m_CurLoad.Load();
        // This counts items started, not finished. With 10 items, the first call gives (10 - 9) /
        // 10 * 100 = "10", and the last call shows "100" while that item is still loading.
        m_Progress = ((m_TotalCount - m_LoadFiles.Count) / m_TotalCount * 100).ToString("f0");
        UpgradeTips.Instance.SetTips("資源加載中  " + m_Progress + "%");
    }

    /// <summary>
    /// 销毁
    /// </summary>
    public void Destroy()
    {
    }
}
