/// <summary>
/// Where and how long a spine effect shows: its prefab name, world place, turn (degrees), size and
/// LastTime in seconds.
/// </summary>
[System.Serializable]
public class SpineEffectData
{
    public string EffectResName;
    public float LastTime;
    public float X;
    public float Y;
    public float Z;
    public float RotationX;
    public float RotationY;
    public float RotationZ;
    public float ScaleX = 1f;
    public float ScaleY = 1f;
    public float ScaleZ = 1f;
}
