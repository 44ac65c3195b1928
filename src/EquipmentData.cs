/// <summary>
/// Serializable data row carrying a suitId, so Unity can store it.
/// </summary>
[System.Serializable]
public class EquipmentData
{
    public int suitId;
}
