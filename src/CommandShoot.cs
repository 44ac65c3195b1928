/*
 * Creates one bullet per target at once, all sharing the skill, the bullet config from Params[1]
 * and the selector named by the skill's BulletTargetSelectorId.
 */
using System.Collections.Generic;

public class CommandShoot : BaseCommand
{
	#region Protected Methods

	protected override void OnExcuteCMD(UnitPropData Trigger, List<Unit> Targets, params object[] Params)
	{
		var skill = (BaseSkill)Params [0];

		var bulletConfig = (BulletEditorConfigItem)Params [1];

		var selectorConfig = TargetSelectorConfig.dic[ int.Parse(skill.ExtConfigs[SkillExtType.BulletTargetSelectorId]) ];

		int cnt = Targets.Count;
		for(int i = 0; i < cnt; i++)
		{
			Factory.CreateBullet(bulletConfig, Trigger, Targets[i], skill, selectorConfig);
		}
	}
	#endregion
}
