/// <summary>
/// Loads the unit, skill and target-selector configs in that order, once only; after the first
/// call, the static IsLoaded flag turns later Load calls into no-ops.
/// </summary>
public class ConfigFiles
{
    private static bool IsLoaded;

    public static void Load()
    {
        if (!ConfigFiles.IsLoaded)
        {
            UnitConfig.Load();
            SkillConfig.Load();
            TargetSelectorConfig.Load();
            ConfigFiles.IsLoaded = true;
        }
    }
}
