/// <summary>
/// A serializable table row whose only field is ItemId.
/// </summary>
[System.Serializable]
public class ToolInfoItem
{
    public int ItemId;
}
