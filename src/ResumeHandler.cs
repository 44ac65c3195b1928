/*
 * Step handler that resumes the battle through BattleApp when run.
 */
using UnityEngine;

public class ResumeHandler : Handler
{
    public override void Handle(StepConfig config)
    {
        BattleApp.Instance.Resume();
    }
}
