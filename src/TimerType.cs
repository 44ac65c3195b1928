public enum TimerType
{
    Once,
    Loop,
}
