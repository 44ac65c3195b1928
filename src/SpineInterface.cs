/// <summary>
/// A spine display shown over the scene (SpineEffect or SpineModel), updated by SpinePlayManager each
/// frame: Update returns false once it is over and given back.
/// </summary>
public interface SpineInterface
{
    bool Update();
}
