using UnityEngine;

/// <summary>
/// One entry of the core preload: a config text (name is its URL), an atlas bundle from uiAtlas/,
/// or a resources package bundle from the resource root registered in ResManager. A load that
/// fails shows a tip and the item stays unloaded.
/// </summary>
public class LoadItem
{
    public delegate void OnLoaded(object res);

    private string m_Name;
    private ResType m_Type;
    private OnLoaded m_OnLoaded;

    public bool IsLoaded;

    public LoadItem(string name, ResType type, OnLoaded onLoaded)
    {
        m_Name = name;
        m_Type = type;
        m_OnLoaded = onLoaded;
    }

    public void Load()
    {
        switch (m_Type)
        {
            case ResType.Config:
                LResources.GetInstance().ReqText(m_Name, delegate(string text) { Done(text); }, delegate
                {
                    UpgradeTips.Instance.SetTips("加载配置失败！" + m_Name);
                });
                break;
            case ResType.UIAtalas:
                ResManager.GetInstance().ReqUiAtlasAssetbundle(m_Name, ResPathManager.UiAtlasPath, delegate(AssetBundle ab) { Done(ab); }, Failed);
                break;
            default:
                ResManager.GetInstance().ReqResourcesPackage(m_Name, string.Empty, delegate(AssetBundle ab) { Done(ab); }, Failed);
                break;
        }
    }

    private void Failed()
    {
        UpgradeTips.Instance.SetTips("加载资源失败！" + m_Name);
    }

    private void Done(object res)
    {
        if (m_OnLoaded != null)
        {
            m_OnLoaded(res);
        }
        IsLoaded = true;
    }
}
