/*
 * Switches the trigger's owner into the rush action model toward the first target, passing
 * Parameter1, Parameter2 and the delayTime and acceleration read from Ext, each 0 when absent;
 * with no targets nothing happens.
 */
using System.Collections.Generic;

public class CommandRush : BaseCommand
{
	#region Protected Methods

	protected override void OnExcuteCMD( UnitPropData Trigger, List<Unit> Targets, params object[] Params )
	{
		if (Targets != null && Targets.Count > 0)
		{
			var config = SwitchUtil.ExtConfigAnalysis (OPerationData.Ext);

			float delayTime = 0;
			float acceleration = 0;
			if (config.ContainsKey ("delayTime"))
				delayTime = float.Parse (config ["delayTime"]);
			if (config.ContainsKey ("acceleration"))
				acceleration = float.Parse (config ["acceleration"]);

			Trigger.Owner.AiComp.ChangeActionModel (EnumLibrary.ActionModel.RUSH_MODEL, OPerationData.Parameter1, OPerationData.Parameter2, delayTime, acceleration, Targets [0]);
		}
	}
	#endregion
}
