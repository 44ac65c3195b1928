/// <summary>
/// Cast unchecked from the selector table's TargetType number by Load.
/// </summary>
public enum TargetType
{
    Own = 1,
    OwnSide = 2,
    FriendSide = 3,
    OppositeSide = 4,
    All = 5,
}
