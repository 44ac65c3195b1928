/// <summary>
/// Hero or Monster, numbered from 1, with no zero member.
/// </summary>
public enum UnitType
{
    Hero = 1,
    Monster = 2,
}
