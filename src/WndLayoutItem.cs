/// <summary>
/// Serializable record pairing a WindowName with an integer LayoutId and an IsMutex flag.
/// </summary>
[System.Serializable]
public class WndLayoutItem
{
    public string WindowName;
    public int LayoutId;
    public bool IsMutex;
}
