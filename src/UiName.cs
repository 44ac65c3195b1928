/// <summary>
/// Names of the pooled battle views in the uiPrefab bundle.
/// </summary>
public class UiName
{
    public const string LIFE_BAR_LEFT = "Battle_Ui_LifeBar_Left";
    public const string LIFE_BAR_RIGHT = "Battle_Ui_LifeBar_Right";
    public const string SKILL_PROGRESS_BAR = "Battle_Ui_SkillProgressBar";
}
