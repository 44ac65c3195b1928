/// <summary>
/// A serializable table row whose only field is goodid.
/// </summary>
[System.Serializable]
public class SpecialtyItem
{
    public int goodid;
}
