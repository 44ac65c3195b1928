/// <summary>
/// What an alert says.
/// </summary>
public class AlertInfo
{
    public string Content = string.Empty;
}
