/// <summary>
/// Left or Right; each unit starts facing the other side along x.
/// </summary>
public enum UnitSideType
{
    Left,
    Right,
}
