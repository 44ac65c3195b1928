/// <summary>
/// A spine display played by SpinePlayManager: Update returns false once it is over and given back.
/// </summary>
public interface SpineInterface
{
    bool Update();
    void Dispose();
}
