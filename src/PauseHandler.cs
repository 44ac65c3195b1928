/*
 * Step handler that pauses the battle through BattleApp when run.
 */
using UnityEngine;

public class PauseHandler : Handler
{
    public override void Handle(StepConfig config)
    {
        BattleApp.Instance.Pause();
    }
}
