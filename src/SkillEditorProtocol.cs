/*
 * Serializable editor data for one skill; the step, bullet and shake lists start empty, while
 * AnimationData starts null.
 */
using System.Collections.Generic;

[System.Serializable]
public class SkillEditorProtocol
{
    public int SkillId;
    public string ActionName;
    public int ActionStepNum;
    public List<SkillStepItem> ConfigList = new List<SkillStepItem>();
    public List<BulletEditorConfigItem> BulletConfig = new List<BulletEditorConfigItem>();
    public List<ShakeEditorConfigItem> ShakeConfig = new List<ShakeEditorConfigItem>();
    public List<AnimationData> AnimationData;
}
