/// <summary>
/// Four values set by the constructor in the order they are declared; the fields stay public and
/// can be changed later.
/// </summary>
public class SpeedData
{
    public float ActionDelayTime;
    public float SlowEndTime;
    public float PlayFrameFactor;
    public float SpeedAccelerate;

    public SpeedData(float actionDelayTime, float slowEndTime, float playFrameFactor, float speedAccelerate)
    {
        ActionDelayTime = actionDelayTime;
        SlowEndTime = slowEndTime;
        PlayFrameFactor = playFrameFactor;
        SpeedAccelerate = speedAccelerate;
    }
}
