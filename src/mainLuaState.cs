using System;
using System.Collections.Generic;
using LuaInterface;
using UnityEngine;

/// <summary>
/// The game's Lua state: created by the start, it runs every script of the luaScripts bundle (in
/// name order), which define the global functions the C# side calls.
/// </summary>
public class mainLuaState
{
    public static LuaState L;

    public static void Start()
    {
        if (L != null)
        {
            L.Dispose();
        }
        L = new LuaState();
        List<string> names = new List<string>();
        foreach (UnityEngine.Object asset in ResManager.GetInstance().ReqResourcesPackage("luaScripts").LoadAll(typeof(TextAsset)))
        {
            names.Add(asset.name);
        }
        names.Sort(string.CompareOrdinal);
        foreach (string name in names)
        {
            try
            {
                L.DoString(ResManager.GetInstance().ReqScript(name).text, name);
                Debug.Log("Lua script run: " + name);
            }
            catch (Exception e)
            {
                Debug.LogError("Lua script " + name + " failed: " + e.Message);
            }
        }
    }

    /// <summary>
    /// Calls a global Lua function; nothing happens when there is no state or no such function.
    /// </summary>
    public static void Call(string function, params object[] args)
    {
        LuaFunction fun = L == null ? null : L.GetFunction(function);
        if (fun != null)
        {
            fun.Call(args);
        }
    }
}
