/// <summary>
/// A serializable shake row: action step, start time, count, speed, decay, and position and
/// rotation offsets per axis.
/// </summary>
[System.Serializable]
public class ShakeEditorConfigItem
{
    public int ActionStep;
    public float StartShakeTime;
    public int MaxShakeNum;
    public float ShakeSpeed;
    public float DecayPercent;
    public float XShakeOffset;
    public float YShakeOffset;
    public float ZShakeOffset;
    public float XRotationOffset;
    public float YRotationOffset;
    public float ZRotationOffset;
}
