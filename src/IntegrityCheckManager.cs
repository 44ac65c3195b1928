using System.Collections.Generic;
using System.IO;
using UnityEngine;

/// <summary>
/// Gathers the persistent resource file list once the manifest is loaded.
/// </summary>
public class IntegrityCheckManager
{
    public delegate void OnFinishIntegrityCheck();
    public OnFinishIntegrityCheck onFinish;

    private bool m_Runnable = false;

    public void Destroy()
    {
    }

    public void Init()
	{
	    ResPathManager.LoadFilePaths();
        // Assigned after LoadFilePaths starts; this relies on the manifest callback firing later.
        ResPathManager.onFilesLoaded = delegate(List<UpgradeFileInfo> infos)
        {
            DirectoryInfo dir = new DirectoryInfo(ResPathManager.ResPersistentRootPath);
            List<string> files = new List<string>();
            FileTool.GetFiles(dir, ref files, true);
        };
	}

	public void Update()
	{
		if (!m_Runnable)
		{
			return;
		}
	}
}
