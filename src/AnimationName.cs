/// <summary>
/// Action names of the skill editor; each enum value is spelt as its action.
/// </summary>
public class AnimationName
{
    public enum AnimationType { none, idle0, idle1, run, attack, skill0, skill1, skill2, skill3, hit, dead, win }

    /// <summary>
    /// Unknown or empty names give none.
    /// </summary>
    public static AnimationType AnimationString2Enum(string name)
    {
        if (string.IsNullOrEmpty(name) || !System.Enum.IsDefined(typeof(AnimationType), name))
            return AnimationType.none;
        return (AnimationType)System.Enum.Parse(typeof(AnimationType), name);
    }
}
