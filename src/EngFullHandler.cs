/*
 * Step handler that reads a unit config id from the step's eng_full_id ext key, using 0 when the
 * key is absent. It calls ChangeCdByPercent(1) on the active skill of each unit with that id;
 * int.Parse throws on a non-numeric value.
 */
using UnityEngine;
using System.Collections.Generic;

public class EngFullHandler : Handler
{
    public override void Handle(StepConfig config)
    {
        int id = 0;
        if(config.ext.ContainsKey("eng_full_id"))
        {
            id = int.Parse(config.ext["eng_full_id"]);
        }
        
        List<Unit> us = UnitManager.GetInstance().GetUnitById(id);
        foreach(Unit u in us)
        {            
            u.SkillComp.GetActiveSkill().ChangeCdByPercent(1);
        }
    }
}
