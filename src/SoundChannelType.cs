namespace AudioEnum
{
    /// <summary>
    /// Each channel plays one clip at a time: a new clip on a channel replaces the one playing there.
    /// </summary>
    public enum SoundChannelType
    {
        CHANNEL_BACKGROUND,
        CHANNEL_EFFECT
    }
}
