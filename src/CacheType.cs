/// <summary>
/// Kinds that CacheManager keys its spare instances by.
/// </summary>
public enum CacheType
{
    CACHE_UI,
    CACHE_MODEL,
    CACHE_EFFECT
}
