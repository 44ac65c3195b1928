/// <summary>
/// Kind of a resource to load; it decides the folder and the cache a loaded item goes to.
/// </summary>
public enum ResType
{
    Config,
    UIDependRes,
    ScriptPackage,
    UIAtalas,
    UIPackage,
    UITexPackage,
    ModelTexPackage,
    AudioPackage,
    BattleEffect,
    BattleSpine
}
