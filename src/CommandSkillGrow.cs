/// <summary>
/// Sets skill property SkillProp to Parameter1: when RalateSkillList is "0" on the config passed in
/// Params[0], otherwise on each owner skill whose id appears in the '#'-separated list, such as
/// "101#102".
/// </summary>
public class CommandSkillGrow : BaseCommand {
	protected override void OnExcuteCMD(UnitPropData Trigger, System.Collections.Generic.List<Unit> Targets, params object[] Params) {
		base.OnExcuteCMD(Trigger, Targets, Params);
		SkillConfig skill = (SkillConfig)Params[0];
		int skillLevel = skill.SkillLevel;
		float value = OPerationData.Parameter1;
		string[] strTab = OPerationData.RalateSkillList.Split(new char[]{'#'});
		if(OPerationData.RalateSkillList.Equals("0")){
			skill.SetBaseProperty(SkillProp,value);
		}else{
			for(int i = 0; i < strTab.Length; i++){
				int id = int.Parse(strTab[i]);
				BaseSkill targetSkill = Trigger.Owner.SkillComp.GetSkillById(id);
				targetSkill.Config.SetBaseProperty(SkillProp,value);
			}
		}
	}
}
