/// <summary>
/// Serializable data holding one public integer field, vipLv, for serializers to fill.
/// </summary>
[System.Serializable]
public class VipUpgrad
{
    public int vipLv;
}
