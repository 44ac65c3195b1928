using System.Collections.Generic;

/// <summary>
/// One serializable skill step; its four speed floats match SpeedData's constructor parameters.
/// </summary>
[System.Serializable]
public class SkillStepItem
{
    public float LastTime;
    public float ActionDelayTime;
    public float SlowEndTime;
    public float PlayFrameFactor;
    public float SpeedAccelerate;
    public List<EffectEditorConfigItem> EffectList = new List<EffectEditorConfigItem>();
}
