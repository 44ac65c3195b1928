/// <summary>
/// What the Loading scene loads before its target scene: Start, then Update until IsAllLoad;
/// Progress runs from 0 to 1.
/// </summary>
public interface PreLoadInterface
{
    void Start();
    void Update();
    float Progress { get; }
    bool IsAllLoad { get; }
    void Destroy();
}
