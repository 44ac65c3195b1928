/*
 * Pulls every non-null target to the trigger's owner: each is put into the YingZhi state and
 * placed at a random point around the owner on the ground plane.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class CommandTraction : BaseCommand {
	#region Protected Methods

	protected override void OnExcuteCMD( UnitPropData Trigger, List<Unit> Targets, params object[] Params ) {
		if (Trigger.Owner != null && Targets != null && Targets.Count > 0) {
			Vector3 pos0 = Trigger.Owner.GetPosition();
			Vector3 pos;
			int cnt = Targets.Count;
			float randomX = 0f;
			float randomZ = 0f;
			for (int i = 0; i < cnt; i++) {
				Unit enemy = Targets[i];
				if (enemy != null) {
					enemy.StateComp.ChangeState(UnitStateType.YingZhi);
					// Each axis offset has magnitude between Parameter1 and Parameter2 with a
					// random sign; with 1 and 2 a target lands 1 to 2 units away on both x and z.
					randomX = UnityEngine.Random.Range(OPerationData.Parameter1, OPerationData.Parameter2);
					randomX = UnityEngine.Random.Range(-1f, 1f) > 0f ? randomX : -randomX;
					randomZ = UnityEngine.Random.Range(OPerationData.Parameter1, OPerationData.Parameter2);
					randomZ = UnityEngine.Random.Range(-1f, 1f) > 0f ? randomZ : -randomZ;
					pos = new Vector3(pos0.x + randomX, 0, pos0.z + randomZ);
					enemy.SteeringComp.SetPosition(pos);
				}
			}
		}
	}
	#endregion
}
