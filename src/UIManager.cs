using UnityEngine;

/// <summary>
/// The C# side of the Lua screens: notifications and data go to the global functions the
/// luaScripts bundle defines, through mainLuaState.
/// </summary>
public class UIManager
{
    private static UIManager m_Instance;

    public GameObject NoticeLayer;
    public GameObject TipsLayer;

    public static UIManager GetInstance()
    {
        if (m_Instance == null)
        {
            m_Instance = new UIManager();
        }
        return m_Instance;
    }

    /// <summary>
    /// Tells the Lua view named view about note (SHOW_VIEW, TRANSFER_SCENE, BATTLE_END...), with body.
    /// </summary>
    public void SendNotification(string view, string note, object body = null)
    {
        mainLuaState.Call("gobal_sendNotification", view, note, body);
    }

    /// <summary>
    /// Runs what the Lua side queued to happen on arriving in the main scene (e.g. reopening the
    /// view a battle was entered from).
    /// </summary>
    public void ExcuteTransferSceneInfo()
    {
        mainLuaState.Call("gobal_excuteTransferSceneInfo");
    }

    /// <summary>
    /// Hands a tutorial/flow record ("guide:...") to the Lua side, which reports it.
    /// </summary>
    public void SendNewHandOperationData(string data)
    {
        mainLuaState.Call("gobal_sendNewHandOperationData", data);
    }
}
