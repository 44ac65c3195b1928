/// <summary>
/// Serializable data holding one public integer field, floor, for serializers to fill.
/// </summary>
[System.Serializable]
public class bloodypalaceItem
{
    public int floor;
}
