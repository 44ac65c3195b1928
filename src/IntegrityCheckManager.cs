using System.Collections.Generic;
using System.IO;
using UnityEngine;

/// <summary>
/// Gathers the persistent resource file list once the manifest is loaded, and lists the manifest's
/// files found neither there nor in the package (MissingFiles); the next Update reports the end.
/// </summary>
public class IntegrityCheckManager
{
    public delegate void OnFinishIntegrityCheck();
    public OnFinishIntegrityCheck onFinish;

    private bool m_Runnable = false;

    public List<UpgradeFileInfo> MissingFiles = new List<UpgradeFileInfo>();

    public void Destroy()
    {
    }

    public void Init()
	{
	    ResPathManager.LoadFilePaths();
        // Assigned after LoadFilePaths starts; this relies on the manifest callback firing later.
        ResPathManager.onFilesLoaded = delegate(List<UpgradeFileInfo> infos)
        {
            DirectoryInfo dir = new DirectoryInfo(ResPathManager.ResDicCheckPath);
            List<string> files = new List<string>();
            FileTool.GetFiles(dir, ref files, true);
            // A bundle is a folder: any file under it counts.
            foreach (UpgradeFileInfo info in infos)
            {
                string path = Path.GetFullPath(ResPathManager.ResDicCheckPath + info.TypeFolder + "/" + info.FileName);
                string packaged = LResources.LocalPath(info.URL);
                if (!files.Exists(f => f == path || f.StartsWith(path + "/")) && !File.Exists(packaged) && !Directory.Exists(packaged))
                {
                    MissingFiles.Add(info);
                }
            }
            m_Runnable = true;
        };
	}

	public void Update()
	{
		if (!m_Runnable)
		{
			return;
		}
		m_Runnable = false;
		onFinish();
	}
}
