/// <summary>
/// Serializable data holding one public integer field, SlotId, for serializers to fill.
/// </summary>
[System.Serializable]
public class assistanceGroup
{
    public int SlotId;
}
