/*
 * Drives the game's start-up path in tests: configuration files, resource path lookup, hot update,
 * integrity check, Lua start-up and the SDK hand-off. Results are checked through tips, log lines
 * and files left in the persistent folder. Every test begins with Startup.Reset, which gives it a
 * new persistent folder and clears statics that earlier tests filled, and then writes config files
 * through Write or PointAt before the code under test reads them. RunUntil pumps engine frames
 * until a condition holds, so asynchronous loads and downloads finish inside the test, and
 * LogCapture lets InOrder check the order of logged steps.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Threading;
using UnityEngine;
using Xunit;

// Start-up helpers; ResServer: the resource server stand-in on a free port.
static class Startup
{
    /// <summary>
    /// Both paths are rebuilt on every read because TestHost.Persistent changes with each Reset.
    /// Res is the persistent resource folder, and Package is the shipped one under StreamingAssets.
    /// </summary>
    public static string Res { get { return TestHost.Persistent + "/res/"; } }
    public static string Package { get { return TestHost.Assets + "/StreamingAssets/res/"; } }

    /// <summary>
    /// TestHost.Reset runs first, so the platform and statics set below take effect after the
    /// engine loop has been reset and the new persistent folder exists. Android tests pass the
    /// platform explicitly.
    /// </summary>
    public static void Reset(RuntimePlatform platform = RuntimePlatform.WindowsPlayer)
    {
        TestHost.Reset();
        Application.platform = platform;
        // Empty dictionaries replace the path table and both config tables, and the two singletons
        // are nulled, so nothing read by an earlier test can answer a lookup in this one.
        Static(typeof(ResPathManager), "ResDic", new Dictionary<string, Dictionary<string, int>>());
        Static(typeof(SystemConfig), "m_ConfigDic", new Dictionary<string, string>());
        Static(typeof(VersionConfig), "m_ConfigDic", new Dictionary<string, string>());
        foreach (Type t in new[] { typeof(UIManager), typeof(AtlasLibrary) }) Static(t, "m_Instance", null);
        VersionConfig.IsNeedInitRes = VersionConfig.IsNeedLoadZip = false;
        mainLuaState.L = null;
        ActivityHandler.IsMainInit = GameApp.IsResourceLoad = false;
        ChannelConfig.CHANNEL_ID = 0;
        Leader.Instance.CardList.Clear();
        Leader.Instance.EnemyList.Clear();
    }

    /// <summary>
    /// Sets a static field of any visibility by name through reflection. A misspelt name makes
    /// GetField return null and the SetValue call throw NullReferenceException, so a renamed field
    /// shows up as a failing Reset.
    /// </summary>
    public static void Static(Type type, string field, object value) { type.GetField(field, BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Static).SetValue(null, value); }

    /// <summary>
    /// Checks done before each frame, so a condition that is already true returns true without
    /// running a frame. The limit is wall-clock time, not game time, and the 1 ms sleep lets worker
    /// threads and the server process progress. On timeout it returns false so the caller can
    /// assert with its own message.
    /// </summary>
    public static bool RunUntil(Func<bool> done, double seconds = 30)
    {
        Stopwatch watch = Stopwatch.StartNew();
        while (!done())
        {
            if (watch.Elapsed.TotalSeconds > seconds) return false;
            EngineLoop.RunFrame();
            Thread.Sleep(1);
        }
        return true;
    }

    /// <summary>
    /// The parent folder is created first because names such as "uiAtlas/main.assetbundle" or
    /// "luaScripts.assetbundle/zz_patch.lua" carry subfolders. An existing file is overwritten.
    /// </summary>
    public static void Write(string name, string text) { Directory.CreateDirectory(Path.GetDirectoryName(Res + name)); File.WriteAllText(Res + name, text); }
    public static string Read(string name) { return File.ReadAllText(Res + name); }
    /// <summary>
    /// Binding port 0 lets the operating system choose an unused loopback port, which is read back
    /// and released at once. StartUp_ServerDownEndsInTip points the game at such a port without
    /// starting a server on it.
    /// </summary>
    public static int FreePort() { TcpListener l = new TcpListener(IPAddress.Loopback, 0); l.Start(); int p = ((IPEndPoint)l.LocalEndpoint).Port; l.Stop(); return p; }

    public static void PointAt(int port, string resVersion = null)
    {
        Write("system_config.txt", "RES_SERVER_IP=127.0.0.1\nRES_SERVER_PORT=" + port + "\nUPGRADE_SERVER=127.0.0.1:" + port + "\nNET_TIME_OUT=5\n");
        if (resVersion == null) return;
        Write("zip_config.txt", "");
        Write("version_config.txt", "PACKAGE_VERSION=1\nRES_VERSION=" + resVersion);
    }

    /// <summary>
    /// Returns "" while UpgradeTips/Tips does not exist, so polling before the UI is built neither
    /// throws nor matches a tip.
    /// </summary>
    public static string Tips() { GameObject tips = GameObject.Find("UpgradeTips/Tips"); return tips == null ? "" : tips.GetComponent<UILabel>().text; }

    public static AssetBundle Bundle(string name) { return AssetBundle.CreateFromFile(Package + name + ".assetbundle"); }

    public static void StartLua() { ResManager.GetInstance().RegisteResourcesPackage("luaScripts", Bundle("luaScripts")); mainLuaState.Start(); }

    /// <summary>
    /// Evaluates any Lua expression by assigning it to the global __t and reading that global back,
    /// so Lua("newHandOperations[1]") returns that table's first element. __t stays set in the
    /// state afterwards.
    /// </summary>
    public static object Lua(string expression) { mainLuaState.L.DoString("__t = " + expression, "test"); return mainLuaState.L["__t"]; }

    public static void StartGame()
    {
        new GameObject("GameApp").AddComponent<GameApp>();
        // The failure message carries the current tip, so a stalled start-up shows the step where
        // it stopped.
        Assert.True(RunUntil(() => GameApp.Instance.IsDataLoaded, 60), "stuck at: " + Tips());
    }
}

sealed class ResServer : IDisposable
{
    readonly Process m_Process;
    public readonly int Port = Startup.FreePort();

    public ResServer(string dir = null)
    {
        // Both output streams are redirected and read asynchronously, so the server's request
        // lines stay out of the test output and cannot fill a pipe and stall the process.
        ProcessStartInfo info = new ProcessStartInfo("python3", "-m http.server --bind 127.0.0.1 " + Port) { RedirectStandardError = true, RedirectStandardOutput = true };
        info.WorkingDirectory = dir ?? Path.Combine(TestHost.Root, "stubs", "res-server");
        m_Process = Process.Start(info);
        m_Process.BeginErrorReadLine();
        m_Process.BeginOutputReadLine();
        // Waits for a TCP connection to Port to succeed. It tries at most 200 times with 50 ms
        // sleeps, about 10 seconds, and the constructor returns either way.
        for (int i = 0; i < 200; i++)
        {
            try { using (new TcpClient("127.0.0.1", Port)) return; }
            catch (SocketException) { Thread.Sleep(50); }
        }
    }

    /// <summary>
    /// The copy lets a test add or rewrite served files such as resource_android.jsp without
    /// touching the checkout. It lives under the persistent folder, so the next Reset removes it.
    /// </summary>
    public static string Copy()
    {
        string dir = Path.Combine(TestHost.Persistent, "server");
        FileTool.Copy(Path.Combine(TestHost.Root, "stubs", "res-server"), dir);
        return dir;
    }

    /// <summary>
    /// Kill(true) ends the whole process tree, and WaitForExit holds until it is gone, so the port
    /// is released before the next test.
    /// </summary>
    public void Dispose() { m_Process.Kill(true); m_Process.WaitForExit(); }
}

/// <summary>
/// m_Old is captured by its field initialiser before the constructor swaps the writer, and Dispose
/// puts it back.
/// </summary>
sealed class LogCapture : IDisposable
{
    readonly TextWriter m_Old = Console.Out;
    readonly StringWriter m_Text = new StringWriter();

    /// <summary>
    /// TextWriter.Synchronized serialises writes, since loads and downloads may log from worker
    /// threads.
    /// </summary>
    public LogCapture() { Console.SetOut(TextWriter.Synchronized(m_Text)); }
    public void Dispose() { Console.SetOut(m_Old); }

    /// <summary>
    /// Each expected line is searched from the end of the previous match, with ordinal comparison.
    /// The lines must therefore appear in order, and one occurrence cannot satisfy two entries. For
    /// example, with the log "b a b", lines "a" then "b" pass: "a" is found at 2, the search
    /// resumes at 3, and "b" is found at 4. Lines "a", "a" fail.
    /// </summary>
    public void InOrder(params string[] lines)
    {
        string log = m_Text.ToString();
        int at = 0;
        foreach (string line in lines)
        {
            int found = log.IndexOf(line, at, StringComparison.Ordinal);
            Assert.True(found >= 0, "log lacks \"" + line + "\" after position " + at);
            at = found + line.Length;
        }
    }

    /// <summary>
    /// Splitting yields one more piece than there are occurrences: "axbxc" split on "x" gives three
    /// pieces, so the count is 2.
    /// </summary>
    public int Count(string text) { return m_Text.ToString().Split(text).Length - 1; }
}

public class StartupTests
{
    /// <summary>
    /// Starting at RES_VERSION 1, a full start-up logs each stage in order. The order is system
    /// config, upgrade URL built from the port, outside version config, the resource query, a
    /// one-file upgrade, the later stage tips up to 100%, the battle and ui script runs, and the
    /// final tip, which stays shown.
    /// </summary>
    [Fact]
    public void StartUp_RunsEveryStepThroughDataLoaded()
    {
        Startup.Reset(RuntimePlatform.Android);
        using (ResServer server = new ResServer())
        using (LogCapture log = new LogCapture())
        {
            Startup.PointAt(server.Port, "1");
            Startup.StartGame();
            log.InOrder("SystemConfig : ", "Upgrade URLs: http://127.0.0.1:" + server.Port + "/app_android.jsp", "Outside VersionConfig",
                "Upgrade query: ", "/resource_android.jsp", "Upgrade: 1 files", "检查资源完整性", "資源加載中  100%",
                "Lua script run: battle", "Lua script run: ui", "数据加载完成");
        }
        Assert.Equal("数据加载完成", Startup.Tips());
        Assert.NotEmpty(GameData.Instance.SkillDictionary);
    }

    /// <summary>
    /// No server listens on the chosen port. The test waits for the failure tip, then runs ten more
    /// frames and expects GameApp in the Login state.
    /// </summary>
    [Fact]
    public void StartUp_ServerDownEndsInTip()
    {
        Startup.Reset(RuntimePlatform.Android);
        Startup.PointAt(Startup.FreePort(), "1");
        new GameObject("GameApp").AddComponent<GameApp>();
        Assert.True(Startup.RunUntil(() => Startup.Tips().StartsWith("连接资源服务器失败")));
        EngineLoop.RunFrames(10);
        Assert.Equal(GameState.Login, GameApp.Instance.State);
    }

    /// <summary>
    /// Each case writes the downloaded version_config.txt, or leaves it out for null, before Load.
    /// IsNeedInitRes comes out true and RES_VERSION "1" when there is no file, when RES_VERSION 0
    /// is lower, or when PACKAGE_VERSION 0 is lower. Only PACKAGE_VERSION=1 with RES_VERSION=9
    /// keeps the file's values.
    /// </summary>
    [Theory]
    [InlineData(null, true, "1")]
    [InlineData("PACKAGE_VERSION=1\nRES_VERSION=0", true, "1")]
    [InlineData("PACKAGE_VERSION=0\nRES_VERSION=9", true, "1")]
    [InlineData("PACKAGE_VERSION=1\nRES_VERSION=9", false, "9")]
    public void VersionConfig_PackagedWinsWhenNewerOrAlone(string downloaded, bool reinit, string resVersion)
    {
        Startup.Reset(RuntimePlatform.Android);
        ResPathManager.Init();
        if (downloaded != null) Startup.Write("version_config.txt", downloaded);
        bool loaded = false;
        VersionConfig.onLoaded = () => loaded = true;
        VersionConfig.Load();
        Assert.True(Startup.RunUntil(() => loaded));
        Assert.Equal(reinit, VersionConfig.IsNeedInitRes);
        Assert.Equal(resVersion, VersionConfig.RES_VERSION);
        // SaveConfig writes from memory: the 100000 values and the STALE line on disk are replaced
        // by exactly two newline-ended lines, with RES_VERSION=12.
        VersionConfig.RES_VERSION = "12";
        Startup.Write("version_config.txt", "PACKAGE_VERSION=100000\nRES_VERSION=100000\nSTALE=1\n");
        VersionConfig.SaveConfig();
        Assert.Equal("PACKAGE_VERSION=" + VersionConfig.PACKAGE_VERSION + "\nRES_VERSION=12\n", Startup.Read("version_config.txt"));
    }

    [Fact]
    public void ResPathManager_PrefersDownloadedFilesAndReadsTheManifest()
    {
        Startup.Reset(RuntimePlatform.Android);
        // The file mixes a comment line, spaces around "=" and missing keys. The assertion expects
        // the trimmed IP, port 1234, AUTO_UPGRADE=0 as false, and 60 and 30 for the two keys not
        // given.
        Startup.Write("system_config.txt", "# c\nRES_SERVER_IP = 127.0.0.1\nRES_SERVER_PORT=1234\nSHOW_FPS=false\nAUTO_UPGRADE=0\n");
        ResPathManager.Init();
        Assert.False(ResPathManager.StreamingPathLoad);
        Assert.Equal("jar:file://" + TestHost.Assets + "!/assets/res/AtlasConfig.txt", ResPathManager.GetResPathAuto("", "AtlasConfig.txt"));
        bool loaded = false;
        SystemConfig.onLoaded = () => loaded = true;
        SystemConfig.Load();
        Assert.True(Startup.RunUntil(() => loaded));
        Assert.Equal(new object[] { "127.0.0.1", 1234, true, false, 60, 30 }, new object[] { SystemConfig.RES_SERVER_IP,
            SystemConfig.RES_SERVER_PORT, SystemConfig.SHOW_FPS, SystemConfig.AUTO_UPGRADE, SystemConfig.TARGET_FRAME_RATE, SystemConfig.NET_TIME_OUT });
        Startup.Write("AtlasConfig.txt", "x=y");
        Directory.CreateDirectory(Startup.Res + "uiAtlas/main.assetbundle");
        ResPathManager.RefreshResDic();
        Assert.Equal("file:///" + Startup.Res + "AtlasConfig.txt", ResPathManager.GetResPathAuto("", "AtlasConfig.txt"));
        Assert.Contains("main.assetbundle", ResPathManager.GetAllFileByPath(ResPathManager.UiAtlasPath).Keys);
        List<UpgradeFileInfo> infos = null;
        ResPathManager.onFilesLoaded = list => infos = list;
        // Entries arrive through onFilesLoaded. A bundle under uiAtlas gets that TypeFolder and a
        // URL under the package root, while the top-level luaScripts.assetbundle has an empty
        // TypeFolder.
        ResPathManager.LoadFilePaths();
        Assert.True(Startup.RunUntil(() => infos != null));
        UpgradeFileInfo atlas = infos.Find(i => i.FileName == "common.assetbundle");
        Assert.Equal(new[] { "uiAtlas", ResPathManager.ResPackageRootPath + "uiAtlas/common.assetbundle" }, new[] { atlas.TypeFolder, atlas.URL });
        Assert.Equal("", infos.Find(i => i.FileName == "luaScripts.assetbundle").TypeFolder);
        ChannelConfig.CHANNEL_ID = 1;
        Application.platform = RuntimePlatform.IPhonePlayer;
        ResPathManager.InitUpgradeInfoURL();
        Assert.Equal("http://127.0.0.1:1234/app_ios.jsp", ResPathManager.QueryPackageUpgradeInfoURL);

        // On the default Windows player, loading runs from StreamingAssets: the persistent root
        // equals the package root, and the check path is the Package folder.
        Startup.Reset();
        ResPathManager.Init();
        Assert.True(ResPathManager.StreamingPathLoad);
        Assert.Equal(ResPathManager.ResPackageRootPath, ResPathManager.ResPersistentRootPath);
        Assert.Equal(Startup.Package, ResPathManager.ResDicCheckPath);
    }

    /// <summary>
    /// Loads in the order that upgrades need. The system config comes first, then the upgrade URLs
    /// built from its server address, then the version config; each step starts from the previous
    /// onLoaded callback.
    /// </summary>
    static UpgradeManager LoadedUpgradeManager(int port, string resVersion)
    {
        Startup.PointAt(port, resVersion);
        ResPathManager.Init();
        bool loaded = false;
        SystemConfig.onLoaded = () => { ResPathManager.InitUpgradeInfoURL(); VersionConfig.onLoaded = () => loaded = true; VersionConfig.Load(); };
        SystemConfig.Load();
        Assert.True(Startup.RunUntil(() => loaded));
        return new UpgradeManager();
    }

    /// <summary>
    /// The UpgradeManager is not on a GameObject, so its Update is called by hand on every pumped
    /// frame before the condition is checked.
    /// </summary>
    static bool Run(UpgradeManager manager, Func<bool> done) { return Startup.RunUntil(() => { manager.Update(); return done(); }); }

    /// <summary>
    /// The first query downloads AtlasConfig.txt and records RES_VERSION=2. After the file is
    /// deleted, a second query downloads nothing, shows its final tip, and still calls
    /// onFinishUpgrade, so finished reaches 2.
    /// </summary>
    [Fact]
    public void HotUpdate_DownloadsNewerFilesThenGoesStraightOn()
    {
        Startup.Reset(RuntimePlatform.Android);
        using (ResServer server = new ResServer())
        {
            UpgradeManager manager = LoadedUpgradeManager(server.Port, "1");
            int finished = 0;
            manager.onFinishUpgrade = () => finished++;
            manager.QueryPackageUpgradeInfo();
            Assert.True(Run(manager, () => finished == 1));
            Assert.Equal(File.ReadAllText(TestHost.Root + "/stubs/res-server/AtlasConfig.txt"), Startup.Read("AtlasConfig.txt"));
            Assert.Equal("PACKAGE_VERSION=1\nRES_VERSION=2\n", Startup.Read("version_config.txt"));
            File.Delete(Startup.Res + "AtlasConfig.txt");
            manager.QueryPackageUpgradeInfo();
            Assert.True(Run(manager, () => finished == 2));
            Assert.False(File.Exists(Startup.Res + "AtlasConfig.txt"));
            Assert.Equal("已是最新版本", Startup.Tips());
        }
    }

    // "broken": the file an older fetch by the bundle folder's URL left.
    [Theory]
    [InlineData(false, "数据加载完成")]
    [InlineData(true, "加载资源失败！main")]
    public void IntegrityCheck_FetchesFilesAndBundlesFoundNowhere(bool broken, string tip)
    {
        // The served copy gains extra.txt and a bundle folder holding main.prefab, listed in
        // resource_android.jsp. The local manifest2.txt names AtlasConfig.txt, extra.txt and that
        // folder.
        Startup.Reset(RuntimePlatform.Android);
        string dir = ResServer.Copy();
        File.WriteAllText(Path.Combine(dir, "extra.txt"), "x");
        Directory.CreateDirectory(Path.Combine(dir, "uiAtlas/main.assetbundle"));
        File.WriteAllText(Path.Combine(dir, "uiAtlas/main.assetbundle/main.prefab"), "{}");
        File.AppendAllText(Path.Combine(dir, "resource_android.jsp"), "uiAtlas/main.assetbundle/main.prefab:2:2\n");
        using (ResServer server = new ResServer(dir))
        {
            Startup.PointAt(server.Port, "2");
            Startup.Write("manifest2.txt", "AtlasConfig.txt:0:1\nextra.txt:0:1\nuiAtlas/main.assetbundle:0:2\n");
            // A plain file at the folder's path leaves no room for main.prefab inside it, so
            // start-up ends on the load-failure tip naming main.
            if (broken) Startup.Write("uiAtlas/main.assetbundle", "<html>");
            new GameObject("GameApp").AddComponent<GameApp>();
            Assert.True(Startup.RunUntil(() => Startup.Tips() == tip), "stuck at: " + Startup.Tips());
        }
        // In both cases extra.txt arrives with its served content, and no AtlasConfig.txt is left
        // locally.
        Assert.True(Startup.Read("extra.txt") == "x" && !File.Exists(Startup.Res + "AtlasConfig.txt"));
        Assert.Equal(!broken, File.Exists(Startup.Res + "uiAtlas/main.assetbundle/main.prefab"));
    }

    /// <summary>
    /// A version file with PACKAGE_VERSION 0 makes start-up replace the bundle folders: the planted
    /// patch file disappears, ui.lua is present, and the version file ends at 1 and 2.
    /// </summary>
    [Fact]
    public void NewPackage_ReplacesBundleFolders()
    {
        Startup.Reset(RuntimePlatform.Android);
        using (ResServer server = new ResServer())
        {
            Startup.PointAt(server.Port, "3");
            Startup.Write("version_config.txt", "PACKAGE_VERSION=0\nRES_VERSION=3");
            Startup.Write("luaScripts.assetbundle/zz_patch.lua", "zz = 3");
            Startup.StartGame();
        }
        Assert.True(File.Exists(Startup.Res + "luaScripts.assetbundle/ui.lua") && !File.Exists(Startup.Res + "luaScripts.assetbundle/zz_patch.lua"));
        Assert.Equal("PACKAGE_VERSION=1\nRES_VERSION=2\n", Startup.Read("version_config.txt"));
    }

    /// <summary>
    /// PointAt without a version leaves no version or zip config, so start-up takes the first-run
    /// path. It downloads first.zip, fails to load the outside version file, then initialises,
    /// checks and preloads in that order. The zip ends up recorded, Lua and the main atlas become
    /// loadable, and btn_hero maps to main.
    /// </summary>
    [Fact]
    public void FirstRun_UnpacksZipInitialisesThenPreloads()
    {
        Startup.Reset(RuntimePlatform.Android);
        using (ResServer server = new ResServer())
        using (LogCapture log = new LogCapture())
        {
            Startup.PointAt(server.Port);
            Startup.StartGame();
            log.InOrder("检测资源", "下载资源 1/1 first.zip", "加载外部 version_config.txt 失败", "初始化完成", "检查资源完整性", "資源加載中");
        }
        Assert.Equal("FIRST_ZIP=first.zip\n", Startup.Read("zip_config.txt"));
        Assert.True(File.Exists(Startup.Res + "luaScripts.assetbundle/ui.lua") && ResManager.GetInstance().ReqUiAtlas("main") != null);
        Assert.Equal("main", AtlasLibrary.GetInstance().GetAtlasName("btn_hero"));
        Assert.Equal("PACKAGE_VERSION=1\nRES_VERSION=2\n", Startup.Read("version_config.txt"));
    }

    /// <summary>
    /// Before the bundle is registered the clip is null; with the bundle, the callback gets the
    /// clip at once; after unregistering, the cache answers. A clip copied into the persistent
    /// audio folder is not returned synchronously and reaches its callback only after frames run.
    /// </summary>
    [Fact]
    public void ResManager_AnswersFromCacheBundleResourcesThenDownload()
    {
        Startup.Reset(RuntimePlatform.Android);
        ResPathManager.Init();
        ResManager res = ResManager.GetInstance();
        Assert.Null(res.ReqAudio("bgm_menu_home"));
        res.RegisterAudioAB(Startup.Bundle("audio"));
        AudioClip fromBundle = null;
        res.ReqAudio("bgm_menu_home", clip => fromBundle = clip);
        Assert.Equal("bgm_menu_home", fromBundle.name);
        res.RegisterAudioAB(null);
        Assert.Same(fromBundle, res.ReqAudio("bgm_menu_home"));
        FileTool.Copy(Startup.Package + "audio.assetbundle", Startup.Res + "audio/hit.assetbundle");
        ResPathManager.RefreshResDic();
        Assert.Null(res.ReqAudio("hit"));
        AudioClip downloaded = null;
        res.ReqAudio("hit", clip => downloaded = clip);
        Assert.True(downloaded == null && Startup.RunUntil(() => downloaded != null));
        Assert.Same(downloaded, res.ReqAudio("hit"));
        res.RegisterUiAtlas("common", new GameObject("common"));   // as the local lookup caches it
        AssetBundle atlas = null;
        // Loading the atlas bundle replaces the GameObject registered above, so ReqUiAtlas then
        // returns the bundle's mainAsset.
        res.ReqUiAtlasAssetbundle("common", ResPathManager.UiAtlasPath, ab => atlas = ab);
        Assert.True(Startup.RunUntil(() => atlas != null));
        Assert.Same(atlas.mainAsset, res.ReqUiAtlas("common"));
        AssetBundle lua = Startup.Bundle("luaScripts"), data = Startup.Bundle("GameData");
        res.RegisteResourcesPackage("luaScripts", lua);
        // A second registration under luaScripts does not replace the first, as the Same check
        // shows.
        res.RegisteResourcesPackage("luaScripts", Startup.Bundle("uiPrefab"));
        res.RegisteResourcesPackage("GameData", data);
        Assert.Same(lua, res.ReqResourcesPackage("luaScripts"));
        res.ReqAllLuaScript();
        // After ReleaseAssetbundle, the packages are gone and lua and data compare equal to null
        // through the engine object's ==, yet ReqScript still returns the battle script.
        res.ReleaseAssetbundle();
        Assert.True(res.ReqResourcesPackage("luaScripts") == null && res.ReqResourcesPackage("GameData") == null && lua == null && data == null);
        Assert.Contains("gobal_fixScreen", res.ReqScript("battle").text);
    }

    /// <summary>
    /// With channel 2, the bridge receives Init with "2" in both cases, and Login only after
    /// OnInitFinish("0").
    /// </summary>
    [Theory]
    [InlineData("0", true)]
    [InlineData("1", false)]
    public void Sdk_LoginOnlyWhenTheDeviceSaysInitialised(string initResult, bool login)
    {
        Startup.Reset(RuntimePlatform.Android);
        ChannelConfig.CHANNEL_ID = 2;
        AndroidJavaObject.Calls.Clear();
        SDKManager.GetInstance().OnInitFinish(initResult);
        using (ResServer server = new ResServer())
        {
            Startup.PointAt(server.Port, "2");
            Startup.StartGame();
        }
        Assert.Contains(AndroidJavaObject.Calls, c => c.Method == "Init" && (string)c.Args[0] == "2");
        Assert.Equal(login, AndroidJavaObject.Calls.Exists(c => c.Method == "Login"));
    }

    /// <summary>
    /// A BattleUIManager made before Lua starts must not throw on CallMethod. Once Lua runs, one
    /// made at 2340×1080 sets fixScreenFactor, arguments land in newHandOperations, and an unknown
    /// name is ignored. At width 1280, a new instance leaves the cleared factor nil.
    /// </summary>
    [Fact]
    public void Lua_BattleScreenCallsScriptFunctions()
    {
        Startup.Reset();
        Screen.width = 2340;
        Screen.height = 1080;
        new GameObject("NoLua").AddComponent<BattleUIManager>().CallMethod(null, "gobal_fixScreen");
        Startup.StartLua();
        BattleUIManager ui = new GameObject("BattleUi").AddComponent<BattleUIManager>();
        Assert.Equal(1.20949, (double)Startup.Lua("fixScreenFactor"), 4);
        ui.CallMethod(new object[] { "guide:1" }, "gobal_sendNewHandOperationData");
        ui.CallMethod(null, "no_such_function");
        Assert.Equal("guide:1", Startup.Lua("newHandOperations[1]"));
        Screen.width = 1280;
        mainLuaState.L.DoString("fixScreenFactor = nil", "test");
        new GameObject("BattleUi").AddComponent<BattleUIManager>();
        Assert.Null(Startup.Lua("fixScreenFactor"));
    }

    /// <summary>
    /// The served list names AtlasConfig.txt with a size that does not match, so the download stops
    /// on the verification tip. After app_android.jsp announces version 2, a new manager stops on
    /// the new-version tip, with no finish call and no file written.
    /// </summary>
    [Fact]
    public void HotUpdate_StopsOnSizeMismatchOrNewerPackage()
    {
        Startup.Reset(RuntimePlatform.Android);
        string dir = ResServer.Copy();
        File.WriteAllText(Path.Combine(dir, "resource_android.jsp"), "AtlasConfig.txt:5:2\n");
        using (ResServer server = new ResServer(dir))
        {
            UpgradeManager manager = LoadedUpgradeManager(server.Port, "1");
            bool finished = false;
            manager.onFinishUpgrade = () => finished = true;
            manager.QueryPackageUpgradeInfo();
            Assert.True(Run(manager, () => Startup.Tips() == "文件校验失败！AtlasConfig.txt"));
            File.WriteAllText(Path.Combine(dir, "app_android.jsp"), "PACKAGE_VERSION=2\n");
            (manager = new UpgradeManager()).onFinishUpgrade = () => finished = true;
            manager.QueryPackageUpgradeInfo();
            Assert.True(Run(manager, () => Startup.Tips().StartsWith("发现新版本 2")));
            EngineLoop.RunFrames(5);
            Assert.False(finished || File.Exists(Startup.Res + "AtlasConfig.txt"));
        }
    }
}
