/*
 * Writes a career-restraint bonus into the trigger's base properties: the restrained career parsed
 * from Ext, a flat extra hurt from Parameter1 and an extra hurt percent from Parameter2.
 */
using System.Collections.Generic;

public class CommandSpecialHurtForCareer : BaseCommand {
	#region Protected Methods

	protected override void OnExcuteCMD( UnitPropData Trigger, List<Unit> Targets, params object[] Params )
	{
		base.OnExcuteCMD(Trigger, Targets, Params);
		SkillConfig skill = (SkillConfig)Params[0];
		int skillLevel = skill.SkillLevel;
		float extraHurt = OPerationData.Parameter1;
		float extraHurtPercent = OPerationData.Parameter2;
		// Ext must hold a number, since float.Parse throws otherwise.
		Trigger.SetBaseProp (UnitPropType.RESTRAIN_CAREER, float.Parse (OPerationData.Ext));
		Trigger.SetBaseProp (UnitPropType.RESTRAIN_EXTRA_HURT, extraHurt);
		Trigger.SetBaseProp (UnitPropType.RESTRAIN_EXTRA_HURT_PERCENT, extraHurtPercent);
	}
	#endregion
}
