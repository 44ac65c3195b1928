/*
 * Fires one bullet per target, staggered in time: each target gets a one-shot timer whose delay is
 * its index times Parameter1, and the bullet is created only when that timer runs.
 */
using System.Collections.Generic;
using UnityEngine;

public class CommandIntervalShoot : BaseCommand
{
	#region Protected Methods

	protected override void OnExcuteCMD(UnitPropData Trigger, List<Unit> Targets, params object[] Params)
	{
		base.OnExcuteCMD(Trigger, Targets, Params);
		var skill = (BaseSkill)Params[0];

		var bulletConfig = (BulletEditorConfigItem)Params[1];
		float interval = OPerationData.Parameter1;

		var selectorConfig = TargetSelectorConfig.dic[int.Parse (skill.ExtConfigs[SkillExtType.BulletTargetSelectorId])];

		int cnt = Targets.Count;
		for (int i = 0; i < cnt; i++)
		{
			var tar = Targets[i];

			NormlTimerEvent timerEvent = new NormlTimerEvent();
			// tar is declared inside the loop, so each callback keeps its own target rather than
			// the last one.
			timerEvent.CallbackEvent = () => {
				if (tar != null && skill != null)
					Factory.CreateBullet(bulletConfig, Trigger, tar, skill, selectorConfig);
				};
			// Delays run 0, interval, 2 × interval and so on; with interval 0.2 and three targets,
			// bullets leave at 0, 0.2 and 0.4 seconds.
			BattleApp.Instance.TimerMgr.AddTimer(i * interval, timerEvent, TimerType.Once);
		}
	}
	#endregion
}
