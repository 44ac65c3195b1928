/// <summary>
/// Living or Dead; Unit switches between them in Dead() and Revive().
/// </summary>
public enum UnitLifeState
{
    Living,
    Dead,
}
