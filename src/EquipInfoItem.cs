/// <summary>
/// Serializable data row carrying an ItemId and ExcudeId, Unity-storable.
/// </summary>
[System.Serializable]
public class EquipInfoItem
{
    public int ItemId;
    public int ExcudeId;
}
