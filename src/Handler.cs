/*
 * Base for step enter and exit actions; NothingHandler does nothing when run.
 */
using UnityEngine;

public abstract class Handler
{
    public abstract void Handle(StepConfig config);
}

public class NothingHandler : Handler
{
    public override void Handle(StepConfig config)
    {
        
    }
}
