public class BattleBuffManager
{
    /// <summary>
    /// A buff taken off a unit (CommandRemoveBuff keeps a list of them).
    /// </summary>
    public class RemoveBuffInfo
    {
    }
}
