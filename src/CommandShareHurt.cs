/*
 * Runs only the base command execution and adds no behavior of its own.
 */
using System.Collections.Generic;

public class CommandShareHurt : BaseCommand
{
	#region Protected Methods

	protected override void OnExcuteCMD( UnitPropData Trigger, List<Unit> Targets, params object[] Params )
	{
		base.OnExcuteCMD(Trigger, Targets, Params);
	}
	#endregion
}
