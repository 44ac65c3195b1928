/// <summary>
/// Distribution channel of a build; NONE is a build without a channel SDK.
/// </summary>
public enum ChannelID
{
    NONE = 0,
    ANDROID_TENCENT = 1
}
