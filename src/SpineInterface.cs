/// <summary>
/// A spine display shown over the scene: SpineEffect or SpineModel.
/// </summary>
public interface SpineInterface
{
}
