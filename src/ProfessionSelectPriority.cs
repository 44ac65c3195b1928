/// <summary>
/// Profession filter codes, from 0, AnyProfession, to 3, Supporter.
/// </summary>
public enum ProfessionSelectPriority
{
    AnyProfession = 0,
    Fighter = 1,
    Assassin = 2,
    Supporter = 3,
}
