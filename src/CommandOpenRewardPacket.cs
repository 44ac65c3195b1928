/// <summary>
/// A command with no behavior of its own beyond BaseCommand.
/// </summary>
public class CommandOpenRewardPacket : BaseCommand
{
}
