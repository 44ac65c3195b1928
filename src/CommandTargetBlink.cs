/*
 * Teleports the trigger's owner beside the first target, on the owner's side of it and one summed
 * radius away so the two bodies just touch, after showing a general effect at the target and
 * turning to face it.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class CommandTargetBlink : BaseCommand
{
	#region Protected Methods

	protected override void OnExcuteCMD(UnitPropData Trigger, List<Unit> Targets, params object[] Params)
	{
		if (Targets.Count > 0 && Targets[0] != null)
		{
			var enemy = Targets [0];

			EffectManager.GetInstance().ShowGeneralEffect(20029, enemy.GetPosition(), Vector3.zero);
			Vector3 vec = enemy.GetPosition() - Trigger.Owner.GetPosition();
			vec.Normalize();
			Vector3 offset = vec * (Trigger.Owner.GetRadius() + enemy.GetRadius());
			Vector3 pos = enemy.GetPosition() - offset;
			Trigger.Owner.SteeringComp.FaceTo(enemy);
			Trigger.Owner.SteeringComp.SetPosition(pos);
		}
	}
	#endregion
}
