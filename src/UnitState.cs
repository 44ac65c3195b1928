/// <summary>
/// The state a unit is in and, for a timed state, the time left in it.
/// </summary>
public class UnitState
{
    public UnitStateType State;
    public float LeftTime;
}
