/*
 * Resolves where each resource is read from: either the read-only package root inside the app or
 * the writable persistent root, with both chosen per platform in Init. A table of the names found
 * on disk, kept per type folder, decides which root GetResPathAuto uses, and RefreshResDic adds
 * newly present names to it. The class also builds the upgrade query URLs and reads the file
 * manifest into UpgradeFileInfo entries that are handed to onFilesLoaded. Init must run once
 * before any lookup, because the table's keys are only added there.
 */
using System.Collections.Generic;
using System.IO;
using UnityEngine;

/// <summary>
/// 资源路径管理器
/// </summary>
public class ResPathManager
{
	/// <summary>
	/// Type folder names end with a slash so they join directly between a root and a file name.
	/// These same strings are the keys of ResDic.
	/// </summary>
	public static string ModelPath = "model/";

	public static string BattleEffectPath = "battleEffect/";

	public static string UiEffectPath = "uiEffect/";

	public static string AudioPath = "audio/";

	public static string SpinePath = "spine/";

	public static string ShaderPath = "shader/";

	public static string UiResPath = "uiRes/";

	public static string UiPath = "ui/";

    public static string UiAtlasPath = "uiAtlas/";

	public static string TextPath = "text/";

	public static string ConfigPath = "config/";

    public static string UiTexturePath = "uiTexture/";

    public static string BattleTexturePath = "battleTexture/";

	public delegate void OnFilesLoaded(List<UpgradeFileInfo> infos);

	/// <summary>
	/// OnLoaded calls this with the parsed manifest, so it must be assigned by the time the
	/// manifest text arrives. It is not called when the text is empty.
	/// </summary>
	public static OnFilesLoaded onFilesLoaded;

    public static string QueryPackageUpgradeInfoURL;

    public static string  QueryIncrementUpgradeInfoURL;

	public static string ServerResourcesRootURL;

	public static string ResPackageRootPath;

	public static string ResPersistentRootPath;

	public static string ResDicCheckPath;

	/// <summary>
	/// Maps each type folder to the names seen in it, with the empty string standing for the root
	/// itself. Only the keys matter; the int value is always 1.
	/// </summary>
	private static Dictionary<string, Dictionary<string, int>> ResDic = new Dictionary<string, Dictionary<string, int>>();

	/// <summary>
	/// True on desktop and editor platforms, where both roots point at the streaming assets folder.
	/// </summary>
	public static bool StreamingPathLoad = false;

    /// <summary>
    /// 初始化升级信息URL
    /// </summary>
    public static void InitUpgradeInfoURL()
    {
        // Every platform other than Android gets the iOS query pages. The default channel uses
        // UPGRADE_SERVER, and other channels use the resource server IP and port.
        if (Application.platform == RuntimePlatform.Android)
        {
            if (ChannelConfig.CHANNEL_ID == (int)ChannelID.NONE)
            {
                QueryPackageUpgradeInfoURL = "http://" + SystemConfig.UPGRADE_SERVER + "/app_android.jsp";
                QueryIncrementUpgradeInfoURL = "http://" + SystemConfig.UPGRADE_SERVER + "/resource_android.jsp";
            }
            else 
            {
                QueryPackageUpgradeInfoURL = "http://" + SystemConfig.RES_SERVER_IP + ":" + SystemConfig.RES_SERVER_PORT + "/app_android.jsp";
                QueryIncrementUpgradeInfoURL = "http://" + SystemConfig.RES_SERVER_IP + ":" + SystemConfig.RES_SERVER_PORT + "/resource_android.jsp";
            }
        }
        else
        {
            if (ChannelConfig.CHANNEL_ID == (int)ChannelID.NONE)
            {
                QueryPackageUpgradeInfoURL = "http://" + SystemConfig.UPGRADE_SERVER + "/app_ios.jsp";
                QueryIncrementUpgradeInfoURL = "http://" + SystemConfig.UPGRADE_SERVER + "/resource_ios.jsp";
            }
            else
            {
                QueryPackageUpgradeInfoURL = "http://" + SystemConfig.RES_SERVER_IP + ":" + SystemConfig.RES_SERVER_PORT + "/app_ios.jsp";
                QueryIncrementUpgradeInfoURL = "http://" + SystemConfig.RES_SERVER_IP + ":" + SystemConfig.RES_SERVER_PORT + "/resource_ios.jsp";
            }
        }
    }

    /// <summary>
    /// 初始化外部文件夹
    /// </summary>
    private static void InitPersistentFolder()
    {
        // Creates the persistent root and one folder per type so later downloads have somewhere to
        // go. This runs on every platform, even though desktop reads from streaming assets.
        string rootPath = Application.persistentDataPath + "/res/";
        FileTool.CreateDirectory(rootPath);
        FileTool.CreateDirectory(rootPath + AudioPath);
        FileTool.CreateDirectory(rootPath + BattleEffectPath);
        FileTool.CreateDirectory(rootPath + ConfigPath);
        FileTool.CreateDirectory(rootPath + ModelPath);
        FileTool.CreateDirectory(rootPath + ShaderPath);
        FileTool.CreateDirectory(rootPath + SpinePath);
        FileTool.CreateDirectory(rootPath + TextPath);
        FileTool.CreateDirectory(rootPath + UiEffectPath);
        FileTool.CreateDirectory(rootPath + UiPath);
        FileTool.CreateDirectory(rootPath + UiResPath);
        FileTool.CreateDirectory(rootPath + UiAtlasPath);
        FileTool.CreateDirectory(rootPath + UiTexturePath);
        FileTool.CreateDirectory(rootPath + BattleTexturePath);
    }

    public static void Init()
    {
        InitPersistentFolder();
        switch (Application.platform)
        {
        case RuntimePlatform.WindowsEditor:
        case RuntimePlatform.OSXEditor:
        case RuntimePlatform.WindowsPlayer:
        case RuntimePlatform.OSXWebPlayer:
        case RuntimePlatform.WindowsWebPlayer:
        case RuntimePlatform.OSXPlayer:
            // On these platforms the package and persistent roots are the same folder, so
            // GetResPathAuto gives the same path either way.
            ResPackageRootPath = "file:///" + Application.streamingAssetsPath + "/res/";
            ResPersistentRootPath =  "file:///" + Application.streamingAssetsPath + "/res/";
            ResDicCheckPath = Application.streamingAssetsPath + "/res/";
            StreamingPathLoad = true;
            break;
        case RuntimePlatform.IPhonePlayer:
            ResPackageRootPath = "file:///" + Application.dataPath + "/Raw/res/";
            ResPersistentRootPath = "file:///" + Application.persistentDataPath + "/res/";
            ResDicCheckPath = Application.persistentDataPath + "/res/";
            StreamingPathLoad = false;
            break;
        case RuntimePlatform.Android:
            // The package root uses the jar URL form because packaged Android assets sit inside
            // the APK. The check path stays a plain file path so that DirectoryInfo can read it.
            ResPackageRootPath = "jar:file://" + Application.dataPath + "!/assets/res/";
            ResPersistentRootPath = "file:///" + Application.persistentDataPath + "/res/";
            ResDicCheckPath = Application.persistentDataPath + "/res/";
            StreamingPathLoad = false;
            break;
        }

        // Dictionary.Add throws on a duplicate key, so a second call to Init fails here.
        ResDic.Add(string.Empty, new Dictionary<string, int>());
        ResDic.Add(AudioPath, new Dictionary<string, int>());
        ResDic.Add(BattleEffectPath, new Dictionary<string, int>());
        ResDic.Add(ConfigPath, new Dictionary<string, int>());
        ResDic.Add(ModelPath, new Dictionary<string, int>());
        ResDic.Add(ShaderPath, new Dictionary<string, int>());
        ResDic.Add(SpinePath, new Dictionary<string, int>());
        ResDic.Add(TextPath, new Dictionary<string, int>());
        ResDic.Add(UiEffectPath, new Dictionary<string, int>());
        ResDic.Add(UiPath, new Dictionary<string, int>());
        ResDic.Add(UiResPath, new Dictionary<string, int>());
        ResDic.Add(UiAtlasPath, new Dictionary<string, int>());
        ResDic.Add(UiTexturePath, new Dictionary<string, int>());
        ResDic.Add(BattleTexturePath, new Dictionary<string, int>());
        RefreshResDic();
    }

    /// <summary>
    /// Records which files (and bundle folders) exist locally per type folder; entries are only added, never removed, so
    /// deleted files stay listed.
    /// </summary>
    public static void RefreshResDic()
    {
        Debug.Log("更新资源目录");
        foreach (var k in ResDic)
        {
            var dir = new DirectoryInfo(ResDicCheckPath + k.Key);
            if (dir.Exists)
            {
                // GetFileSystemInfos returns folders too, so a bundle stored as a folder is listed
                // under its folder name.
                var subFiles = dir.GetFileSystemInfos();
                foreach (var subFile in subFiles)
                {
                    // Any name containing ".meta" anywhere is skipped, not only names that end in
                    // it.
                    if (!k.Value.ContainsKey(subFile.Name) && !subFile.Name.Contains(".meta"))
                    {
                        k.Value.Add(subFile.Name, 1);
                    }
                }
            }
        }
    }

    /// <summary>
    /// 自动寻找资源路径
    /// </summary>
    /// <returns></returns>
    public static string GetResPathAuto(string typeFolder, string resName)
    {
        // typeFolder must be one of the ResDic keys, or the lookup throws. For example, if "a.txt"
        // was found under "config/", GetResPathAuto("config/", "a.txt") gives
        // ResPersistentRootPath + "config/a.txt"; otherwise it gives the package copy.
        if (ResDic[typeFolder].ContainsKey(resName))
        {
            return ResPersistentRootPath + typeFolder + resName;
        }
        else
        {
            return ResPackageRootPath + typeFolder + resName;
        }
    }

    public static string GetInsideResPath(string typeFolder, string resName)
    {
        return ResPackageRootPath + typeFolder + resName;
    }

    public static string GetOutsideResPath(string typeFolder, string resName)
    {
        return ResPersistentRootPath + typeFolder + resName;
    }

    public static Dictionary<string, int> GetAllFileByPath(string Path)
    {
        return ResDic[Path];
    }

	public static void LoadFilePaths()
	{
		// The manifest itself is read from the persistent copy when one exists, otherwise from the
		// package. A failure only sets a tip.
		LResources.GetInstance().ReqText(GetResPathAuto(string.Empty, "manifest2.txt"), OnLoaded, delegate 
        {
		    // 标记错误
		    UpgradeTips.Instance.SetTips("加载文件清单失败！");
		});
	}

	public static void OnLoaded(string text)
	{
		// Empty text returns without calling onFilesLoaded, so whoever waits on it gets no signal.
		if (text == null || text == string.Empty)
		{
			return;
		}
		List<UpgradeFileInfo> infos = new List<UpgradeFileInfo>();
		StringReader r = new StringReader(text);
		string line;
		while ((line = r.ReadLine()) != null)
		{
			// Only the part before the first colon is used. For "model/hero.ab:123" this gives
			// FileName "hero.ab", TypeFolder "model" (with no trailing slash) and URL
			// ResPackageRootPath + "model/hero.ab". A key with no slash, or with two or more
			// slashes, is kept whole with an empty folder.
			var key = line.Split(':')[0];
			var type = key.Split('/');
			if (type.Length == 2)
			{
				infos.Add(new UpgradeFileInfo(type[1], ResPackageRootPath + key, type[0]));
			}
			else
			{
				infos.Add(new UpgradeFileInfo(key, ResPackageRootPath + key, string.Empty));
			}
		}
		onFilesLoaded(infos);
	}
}
