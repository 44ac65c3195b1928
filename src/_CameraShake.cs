/// <summary>
/// Empty subclass that inherits all of CameraShake's behavior unchanged.
/// </summary>
public class _CameraShake : CameraShake
{
}
