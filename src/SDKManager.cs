using UnityEngine;

/// <summary>
/// The channel SDK on the device, reached only through AndroidBridge. The device answers with
/// messages to this object ("SDKManager"): OnInitFinish("0") once the SDK is ready.
/// </summary>
public class SDKManager : MonoBehaviour
{
    private static SDKManager m_Instance;
    private bool m_IsInit;

    public static SDKManager GetInstance()
    {
        if (m_Instance == null)
        {
            GameObject go = new GameObject("SDKManager");
            DontDestroyOnLoad(go);
            m_Instance = go.AddComponent<SDKManager>();
        }
        return m_Instance;
    }

    /// <summary>
    /// A channel build running on the device carries the channel's SDK.
    /// </summary>
    public bool IsSDK
    {
        get { return Application.platform == RuntimePlatform.Android && ChannelConfig.CHANNEL_ID != (int)ChannelID.NONE; }
    }

    public bool IsInit
    {
        get { return m_IsInit; }
    }

    public ChannelID ChannelId
    {
        get { return (ChannelID)ChannelConfig.CHANNEL_ID; }
    }

    public void Init()
    {
        AndroidBridge.InitSDK(ChannelConfig.CHANNEL_ID.ToString(), "|", gameObject.name);
    }

    /// <summary>
    /// Device message: the SDK's init result, "0" on success.
    /// </summary>
    public void OnInitFinish(string result)
    {
        m_IsInit = result == "0";
        Debug.Log("SDK init: " + result);
    }

    public void Login()
    {
        AndroidBridge.Login();
    }
}
