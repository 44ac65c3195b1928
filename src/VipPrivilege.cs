/// <summary>
/// Serializable data holding one public integer field, number, for serializers to fill.
/// </summary>
[System.Serializable]
public class VipPrivilege
{
    public int number;
}
