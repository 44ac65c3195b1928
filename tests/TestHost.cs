using System;
using System.IO;
using UnityEngine;

// Points the engine stand-in at the checkout's Assets/ and a new temporary persistent folder (the previous one
// removed), and clears it.
public static class TestHost
{
    public static readonly string Root = FindRoot();
    public static readonly string Assets = Path.Combine(Root, "Assets");
    public static string Persistent { get; private set; }

    public static void Reset()
    {
        if (Persistent != null) Directory.Delete(Persistent, true);
        Persistent = Path.Combine(Path.GetTempPath(), "game-tests-" + Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(Persistent);
        EngineLoop.Reset();
        EngineLoop.Setup(Assets, Persistent);
    }

    private static string FindRoot()
    {
        string dir = AppContext.BaseDirectory;
        while (dir != null && !File.Exists(Path.Combine(dir, "Game.slnx")))
            dir = Path.GetDirectoryName(dir);
        return dir;
    }
}
