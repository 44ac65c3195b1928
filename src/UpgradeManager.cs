using System;
using System.Collections.Generic;
using System.IO;
using ICSharpCode.SharpZipLib.Zip;
using UnityEngine;

/// <summary>
/// Brings the resources up to date from the resource server (app_android.jsp: key=value lines;
/// resource_android.jsp: "path:size:version" lines): the first zip on a fresh install, the packaged
/// files on (re)initialisation, files newer than RES_VERSION, and files the integrity check misses.
/// Files are fetched one per Update into the persistent folder.
/// </summary>
public class UpgradeManager
{
    public delegate void OnFinish();
    public OnFinish onFinishFirstUpgrade;
    public OnFinish onFinishUpgrade;
    public OnFinish onFinishIntegrityCheck;

    private List<UpgradeFileInfo> m_Files = new List<UpgradeFileInfo>();
    private int m_Total;
    private bool m_IsBusy;
    private OnFinish m_OnFilesDone;
    private IntegrityCheckManager m_IntegrityCheckManager;
    private List<UpgradeFileInfo> m_ServerFiles = new List<UpgradeFileInfo>();

    /// <summary>
    /// Fresh install: the server names the first zip (FIRST_ZIP), which is unpacked into the
    /// resource folder; zip_config.txt then marks it done.
    /// </summary>
    public void QueryFirstUpgradeInfo()
    {
        QueryServer(ResPathManager.QueryPackageUpgradeInfoURL, delegate(string text)
        {
            string zip = GetValue(text, "FIRST_ZIP");
            if (zip == null)
            {
                UpgradeTips.Instance.SetTips("资源服务器没有资源包信息！");
                return;
            }
            Fetch(new List<UpgradeFileInfo> { new UpgradeFileInfo(zip, ResPathManager.ServerResourcesRootURL + zip, string.Empty) }, delegate
            {
                File.WriteAllText(ResPathManager.ResDicCheckPath + "zip_config.txt", "FIRST_ZIP=" + zip + "\n");
                onFinishFirstUpgrade();
            });
        });
    }

    /// <summary>
    /// A newer app package on the server stops the start with a tip; otherwise the files newer
    /// than RES_VERSION are downloaded, then RES_VERSION is raised and saved.
    /// </summary>
    public void QueryPackageUpgradeInfo()
    {
        QueryServer(ResPathManager.QueryPackageUpgradeInfoURL, delegate(string text)
        {
            string version = GetValue(text, "PACKAGE_VERSION");
            if (version != null && long.Parse(version) > long.Parse(VersionConfig.PACKAGE_VERSION))
            {
                UpgradeTips.Instance.SetTips("发现新版本 " + version + "，请安装新的安装包");
                return;
            }
            QueryServer(ResPathManager.QueryIncrementUpgradeInfoURL, OnIncrementInfo);
        });
    }

    /// <summary>
    /// Sets up the packaged files in the persistent folder and saves the packaged versions, then
    /// asks the server for updates.
    /// </summary>
    public void Init(List<UpgradeFileInfo> infos)
    {
        foreach (UpgradeFileInfo info in infos)
        {
            string src = LResources.LocalPath(info.URL);
            if (File.Exists(src) || Directory.Exists(src))
            {
                FileTool.Copy(src, GetDest(info));
            }
            else
            {
                Debug.LogWarning("Packaged file missing: " + info.URL);
            }
        }
        VersionConfig.SaveConfig();
        QueryPackageUpgradeInfo();
    }

    /// <summary>
    /// Files of the manifest found neither in the persistent folder nor in the package are fetched
    /// from the resource server; a bundle (a folder) as the files the server's list names under it.
    /// </summary>
    public void IntegrityCheck()
    {
        UpgradeTips.Instance.SetTips("检查资源完整性");
        m_IntegrityCheckManager = new IntegrityCheckManager();
        m_IntegrityCheckManager.onFinish = delegate
        {
            List<UpgradeFileInfo> missing = m_IntegrityCheckManager.MissingFiles;
            Debug.Log("Integrity check: " + missing.Count + " missing");
            List<UpgradeFileInfo> files = new List<UpgradeFileInfo>();
            foreach (UpgradeFileInfo info in missing)
            {
                string path = GetPath(info);
                if (path.EndsWith(".assetbundle"))
                {
                    files.AddRange(m_ServerFiles.FindAll(f => f.FileName.StartsWith(path + "/")));
                    continue;
                }
                info.URL = ResPathManager.ServerResourcesRootURL + path;
                files.Add(info);
            }
            Fetch(files, delegate { onFinishIntegrityCheck(); });
        };
        m_IntegrityCheckManager.Init();
    }

    public void Update()
    {
        if (m_IntegrityCheckManager != null)
        {
            m_IntegrityCheckManager.Update();
        }
        if (m_OnFilesDone == null || m_IsBusy)
        {
            return;
        }
        if (m_Files.Count == 0)
        {
            OnFinish done = m_OnFilesDone;
            m_OnFilesDone = null;
            done();
            return;
        }
        UpgradeFileInfo info = m_Files[0];
        m_Files.RemoveAt(0);
        m_IsBusy = true;
        UpgradeTips.Instance.SetTips("下载资源 " + (m_Total - m_Files.Count) + "/" + m_Total + " " + info.FileName);
        LResources.GetInstance().ReqBytes(info.URL, delegate(byte[] bytes)
        {
            // A size given by the server must match, or the download stops here.
            if (info.FileSize > 0 && bytes.Length != info.FileSize)
            {
                UpgradeTips.Instance.SetTips("文件校验失败！" + info.FileName);
                return;
            }
            if (info.FileName.EndsWith(".zip"))
            {
                UnZip(bytes, ResPathManager.ResDicCheckPath);
            }
            else
            {
                FileTool.WriteBytes(GetDest(info), bytes);
            }
            m_IsBusy = false;
        }, delegate
        {
            UpgradeTips.Instance.SetTips("下载失败！" + info.FileName);
        });
    }

    public void Destroy()
    {
        m_Files.Clear();
        m_OnFilesDone = null;
        if (m_IntegrityCheckManager != null)
        {
            m_IntegrityCheckManager.Destroy();
            m_IntegrityCheckManager = null;
        }
    }

    private void OnIncrementInfo(string text)
    {
        long resVersion = long.Parse(VersionConfig.RES_VERSION);
        long newVersion = resVersion;
        List<UpgradeFileInfo> files = new List<UpgradeFileInfo>();
        m_ServerFiles.Clear();
        StringReader reader = new StringReader(text);
        string line;
        while ((line = reader.ReadLine()) != null)
        {
            string[] parts = line.Trim().Split(':');
            if (parts.Length < 3)
            {
                continue;
            }
            UpgradeFileInfo info = new UpgradeFileInfo(parts[0], ResPathManager.ServerResourcesRootURL + parts[0], string.Empty, int.Parse(parts[1]), parts[2]);
            m_ServerFiles.Add(info);
            if (long.Parse(parts[2]) <= resVersion)
            {
                continue;
            }
            files.Add(info);
            newVersion = Math.Max(newVersion, long.Parse(parts[2]));
        }
        if (files.Count == 0)
        {
            UpgradeTips.Instance.SetTips("已是最新版本");
            onFinishUpgrade();
            return;
        }
        Debug.Log("Upgrade: " + files.Count + " files, resource version " + resVersion + " -> " + newVersion);
        Fetch(files, delegate
        {
            VersionConfig.RES_VERSION = newVersion.ToString();
            VersionConfig.SaveConfig();
            onFinishUpgrade();
        });
    }

    private void Fetch(List<UpgradeFileInfo> files, OnFinish done)
    {
        m_Files.AddRange(files);
        m_Total = m_Files.Count;
        m_OnFilesDone = done;
    }

    /// <summary>
    /// Asks the resource server, telling it the client's versions; the server's folder becomes
    /// the root the listed files are fetched from. A failed request ends in a tip.
    /// </summary>
    private void QueryServer(string url, LOnReqTextCallback callback)
    {
        Debug.Log("Upgrade query: " + url);
        ResPathManager.ServerResourcesRootURL = url.Substring(0, url.LastIndexOf('/') + 1);
        Dictionary<string, string> args = new Dictionary<string, string>();
        args["PACKAGE_VERSION"] = VersionConfig.PACKAGE_VERSION;
        args["RES_VERSION"] = VersionConfig.RES_VERSION;
        LResources.GetInstance().ReqText(url, callback, delegate
        {
            UpgradeTips.Instance.SetTips("连接资源服务器失败，请检查网络后重试！");
        }, args);
    }

    private static string GetValue(string text, string key)
    {
        Dictionary<string, string> dic = new Dictionary<string, string>();
        FileTool.ParseKeyValueText(text, ref dic);
        string value;
        return dic.TryGetValue(key, out value) ? value : null;
    }

    private static string GetPath(UpgradeFileInfo info)
    {
        return (info.TypeFolder == string.Empty ? string.Empty : info.TypeFolder + "/") + info.FileName;
    }

    private static string GetDest(UpgradeFileInfo info)
    {
        return ResPathManager.ResDicCheckPath + GetPath(info);
    }

    private static void UnZip(byte[] bytes, string root)
    {
        using (ZipInputStream zip = new ZipInputStream(new MemoryStream(bytes)))
        {
            ZipEntry entry;
            while ((entry = zip.GetNextEntry()) != null)
            {
                string path = Path.Combine(root, entry.Name);
                if (entry.IsDirectory)
                {
                    continue;
                }
                FileTool.CreateDirectory(Path.GetDirectoryName(path));
                using (FileStream file = File.Create(path))
                {
                    zip.CopyTo(file);
                }
            }
        }
    }
}
