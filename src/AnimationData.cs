/*
 * One animation step: clip name, type, length, event times and speed segments.
 */
using System.Collections.Generic;

public class AnimationData
{
    public string Name;
    public AnimationName.AnimationType NameEnum;
    public float LifeTime;
    public List<float> EventTime;
    public List<SpeedData> SpeedDatas;
}
