/// <summary>
/// Handler run when a tutorial step is entered or exited (StepInfoItem.EnterHandler/ExitHandler).
/// </summary>
public enum HandleType
{
    Nothing,
    PauseHandler,
    ResumeHandler,
    EngFullHandler,
}
