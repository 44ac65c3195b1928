/// <summary>
/// One serialized buff row, copied field by field into BuffConfig.
/// </summary>
[System.Serializable]
public class BuffInfoItem
{
    public int BuffId;
    public int BuffType;
    public bool IsDebuff;
    public float LastTime;
    public float Interval;
    public int StateType;
    public int ExcuteId;
}
