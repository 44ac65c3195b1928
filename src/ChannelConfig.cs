/// <summary>
/// Channel this build is made for (a ChannelID value), set per channel package.
/// </summary>
public class ChannelConfig
{
    public static int CHANNEL_ID = (int)ChannelID.NONE;
}
