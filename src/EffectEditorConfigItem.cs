/// <summary>
/// One effect placement read by EffectManager.ShowEffect: prefab EffectName, anchor Part,
/// ShowAreaType, offset x,y,z, Euler rotation and scale, living LifeTime seconds.
/// </summary>
[System.Serializable]
public class EffectEditorConfigItem
{
    public string EffectName;
    public float DelayTime;
    public float LifeTime;
    public string Part;
    public string ExtParams;
    public string SoundName;
    public int ShowAreaType;
    public bool IsReverse;
    public int SkillStep;
    public float x;
    public float y;
    public float z;
    public float RotationX;
    public float RotationY;
    public float RotationZ;
    /// <summary>
    /// A ScaleX of 0 leaves the prefab's own scale untouched.
    /// </summary>
    public float ScaleX;
    public float ScaleY;
    public float ScaleZ;
    public float ScaleW;
}
