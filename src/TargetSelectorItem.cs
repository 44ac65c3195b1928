/// <summary>
/// A serializable selector row; TargetSelectorConfig.Load copies every field, with SelectorId
/// becoming the dic key.
/// </summary>
[System.Serializable]
public class TargetSelectorItem
{
    public int SelectorId;
    public int AOEType;
    public int TargetType;
    public int StatePriority;
    public int ProfessionPriority;
    public int NormalPriority;
    public float MinDistance;
    public float MaxDistance;
    public float AOEParam1;
    public int TargetNum;
}
