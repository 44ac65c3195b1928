using System.Collections.Generic;

/// <summary>
/// A stage's pass condition: its code (NewMapStageModel.StagePassCondType) and parameters.
/// </summary>
public class StagePassCondition
{
    public int cond;
    public List<int> iParams = new List<int>();
}
