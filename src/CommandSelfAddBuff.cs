/*
 * Adds buff Parameter1 to the trigger's own unit, crediting Trigger.Uid, at CommandLevel, for a
 * duration parsed from LastTime; skipped when Trigger is null.
 */
using System.Collections.Generic;

public class CommandSelfAddBuff : BaseCommand
{
	#region Protected Methods

	protected override void OnExcuteCMD(UnitPropData Trigger, List<Unit> Targets, params object[] Params)
	{
		base.OnExcuteCMD(Trigger, Targets, Params);
		if (Trigger != null)
		{
			Trigger.Owner.BuffComp.Add((int)OPerationData.Parameter1, Trigger.Uid, CommandLevel, float.Parse(OPerationData.LastTime));
		}
	}
	#endregion
}
