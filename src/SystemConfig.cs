/*
 * Holds settings read as key/value text from system_config.txt and exposes each one as a typed
 * static property. Load requests the file through ResPathManager, so ResPathManager.Init must have
 * run first. OnLoad replaces every stored value and then calls onLoaded. A property whose key is
 * missing returns its built-in default.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class SystemConfig
{
    private const string KEY_TARGET_FRAME_RATE = "TARGET_FRAME_RATE";
    private const string KEY_LOGIN_SERVER_IP = "LOGIN_SERVER_IP";
    private const string KEY_LOGIN_SERVER_PORT = "LOGIN_SERVER_PORT";
    private const string KEY_RES_SERVER_IP = "RES_SERVER_IP";
    private const string KEY_RES_SERVER_PORT = "RES_SERVER_PORT";
    private const string KEY_UPGRADE_SERVER = "UPGRADE_SERVER";
    private const string KEY_SHOW_FPS = "SHOW_FPS";
    private const string KEY_PRINT_DEBUG_LOG = "PRINT_DEBUG_LOG";
    private const string KEY_AUTO_UPGRADE = "AUTO_UPGRADE";
    private const string KEY_NET_TIME_OUT = "NET_TIME_OUT";
    private const string KEY_LOADING_UI_DELAY = "LOADING_UI_DELAY";

    /// <summary>
    /// Invoked after every successful load, so it must be assigned before Load completes.
    /// </summary>
    public static Action onLoaded;

    private static Dictionary<string, string> m_ConfigDic = new Dictionary<string, string>();

    /// <summary>
    /// Not filled from the file; it changes only through its setter.
    /// </summary>
    private static bool m_AppstoreOpenShield = false;
    public static bool APPSTORE_OPEN_SHIELD
    {
        get { return m_AppstoreOpenShield; }
        set { m_AppstoreOpenShield = value; }
    }

    public static int TARGET_FRAME_RATE
    {
        // A value that is present but not numeric makes int.Parse throw instead of falling back to
        // 60.
        get { return !m_ConfigDic.ContainsKey(KEY_TARGET_FRAME_RATE) ? 60 : int.Parse(m_ConfigDic[KEY_TARGET_FRAME_RATE]); }
    }

    public static int NET_TIME_OUT
    {
        get { return !m_ConfigDic.ContainsKey(KEY_NET_TIME_OUT) ? 30 : int.Parse(m_ConfigDic[KEY_NET_TIME_OUT]); }
    }

    public static float LOADING_UI_DELAY
    {
        // float.Parse uses the current culture, so how a value like "1.5" is read depends on the
        // device's decimal separator.
        get { return !m_ConfigDic.ContainsKey(KEY_LOADING_UI_DELAY) ? 2 : float.Parse(m_ConfigDic[KEY_LOADING_UI_DELAY]); }
    }

	public static string LOGIN_SERVER_IP
    {
        get { return !m_ConfigDic.ContainsKey(KEY_LOGIN_SERVER_IP) ? "203.0.113.9" : m_ConfigDic[KEY_LOGIN_SERVER_IP]; }
    }

    public static int LOGIN_SERVER_PORT
    {
        get { return !m_ConfigDic.ContainsKey(KEY_LOGIN_SERVER_PORT) ? 20010 : int.Parse(m_ConfigDic[KEY_LOGIN_SERVER_PORT]); }
    }

    /// <summary>
    /// ResPathManager.InitUpgradeInfoURL uses both resource server values for non-default channels.
    /// </summary>
    public static string RES_SERVER_IP
    {
        get { return !m_ConfigDic.ContainsKey(KEY_RES_SERVER_IP) ? "0" : m_ConfigDic[KEY_RES_SERVER_IP]; }
    }

    public static int RES_SERVER_PORT
    {
        get { return !m_ConfigDic.ContainsKey(KEY_RES_SERVER_PORT) ? 0 : int.Parse(m_ConfigDic[KEY_RES_SERVER_PORT]); }
    }

    public static string UPGRADE_SERVER
    {
        get { return !m_ConfigDic.ContainsKey(KEY_UPGRADE_SERVER) ? "203.0.113.10:30000" : m_ConfigDic[KEY_UPGRADE_SERVER]; }
    }

    public static bool SHOW_FPS
    {
        get
        {
            // Only the exact text "0" turns the flag off. Any other present value, including
            // "false", turns it on, and a missing key means off.
            bool result = false;
            if (m_ConfigDic.ContainsKey(KEY_SHOW_FPS))
            {
                if (m_ConfigDic[KEY_SHOW_FPS].Equals("0"))
                {
                    result = false;
                }
                else
                {
                    result = true;
                }
            }
            return result;
        }
    }

    public static bool PRINT_DEBUG_LOG
    {
        get
        {
            bool result = false;
            if (m_ConfigDic.ContainsKey(KEY_PRINT_DEBUG_LOG))
            {
                if (m_ConfigDic[KEY_PRINT_DEBUG_LOG].Equals("0"))
                {
                    result = false;
                }
                else
                {
                    result = true;
                }
            }
            return result;
        }
    }

    public static bool AUTO_UPGRADE
    {
        get
        {
            // Off unless the key is present with a value other than "0".
            bool result = false;
            if (m_ConfigDic.ContainsKey(KEY_AUTO_UPGRADE))
            {
                if (m_ConfigDic[KEY_AUTO_UPGRADE].Equals("0"))
                {
                    result = false;
                }
                else
                {
                    result = true;
                }
            }
            return result;
        }
    }

    /// <summary>
    /// 加载
    /// </summary>
    public static void Load()
    {
        // On failure, the tip shows the requested path, resolved again in the same way.
        LResources.GetInstance().ReqText(ResPathManager.GetResPathAuto(string.Empty, "system_config.txt"), OnLoad, delegate
        {
            // 标记错误
            UpgradeTips.Instance.SetTips("加载 system_config.txt 失败！" + ResPathManager.GetResPathAuto(string.Empty, "system_config.txt"));
        });
    }

    /// <summary>
    /// 已加载
    /// </summary>
    /// <param name="text"></param>
    private static void OnLoad(string text)
    {
        Debug.Log("SystemConfig : " + text);
        // Clearing first drops keys that are absent from the new text, so their properties return
        // defaults again.
        m_ConfigDic.Clear();
        FileTool.ParseKeyValueText(text, ref m_ConfigDic);
        // Invoke throws if no handler is set.
        onLoaded.Invoke();
    }
}
