/*
 * Copies each configuration table held by a GameDataScriptable into the shared GameData.Instance
 * lookups. It walks the table names in ProtocolDictionary.ProtocolToDecodeType and picks a switch
 * case for each name. Most cases store each row under one of its fields. A few do more: card rows
 * in a fixed id range become RoleCardInfo objects with skill lists, and buff, command and
 * operation rows are handed to BuffConfig or CommandLibrary. Skill-editor rows are expanded into
 * effect objects and per-step animation event timelines. AbortThreadedWork sets a flag that
 * ExecuteThreadedWork checks before each table and after each card row; when set, the method
 * returns at once and skips the final MapStageConfig.Load.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System;
using Garvavik.Threading;

/// <summary>
/// Runs as an IThreadWorkerObject. ExecuteThreadedWork does all the copying and AbortThreadedWork
/// asks it to stop. The shown code never clears the abort flag, so once it is set, a later run on
/// the same instance returns before copying any table whenever the key list is non-empty.
/// </summary>
public class ExcelParseWorker : IThreadWorkerObject
{
    /// <summary>
    /// Set by AbortThreadedWork and read by ExecuteThreadedWork. It is checked before each table
    /// and after each card row; every other table loop runs to its end once started.
    /// </summary>
    private bool m_IsAborted = false;
    /// <summary>
    /// Source of every row list. Each case reads one list from it, so if the constructor is given
    /// null, the first key that matches a case throws NullReferenceException. An empty key list
    /// reaches MapStageConfig.Load without ever touching this field.
    /// </summary>
    private GameDataScriptable m_Datas = null;
    
    /// <summary>
    /// Keeps the given object as the row source. Nothing is read from it until ExecuteThreadedWork
    /// runs, so its lists are taken as they stand at that moment, not at construction.
    /// </summary>
    public ExcelParseWorker(GameDataScriptable datas)
    {
        this.m_Datas = datas;
    }
    
    /// <summary>
    /// Copies tables in the key order of ProtocolToDecodeType, one switch case per key. The
    /// cardproperty case looks up SkillDictionary entries and CommandLibrary commands, so the skill
    /// rows it names must already be in GameData.Instance when its key is reached, whether from an
    /// earlier key in this loop or from an earlier load.
    /// </summary>
    public void ExecuteThreadedWork()
    {
        // The abort check is at the top of each pass. A table that is already being copied
        // finishes before the method returns; cardproperty is the exception because it also checks
        // after each row.
        foreach (string fileName in ProtocolDictionary.ProtocolToDecodeType.Keys)
        {
            // Returning here also skips MapStageConfig.Load at the end. Tables copied so far stay
            // in GameData, and tables not yet reached keep whatever they held before.
            if (this.m_IsAborted)
                return;
            
            // String cases match exactly and are case-sensitive, so "vipUpgrade" matches only with
            // that capital U. A key that no case names falls out of the switch without writing
            // anything, since there is no default branch.
            switch (fileName)
            {
                case "skills":
                    // The local is a List, walked in order, and each row is written to GameData's
                    // SkillDictionary under its SkillId.
                    List<SkillInfoItem> skillDictionary = this.m_Datas.SkillDictionary;
                    foreach (SkillInfoItem data in skillDictionary)
                    {
                        // With a Dictionary-backed table, a repeated SkillId leaves the last row
                        // in the list. The cardproperty case later reads skills by the same id.
                        GameData.Instance.SkillDictionary[data.SkillId] = data;
                    }
                    break;
                
                case "buffs":
                    // Buff rows are written under BuffId exactly like skills, before anything else
                    // is done with them.
                    List<BuffInfoItem> buffDictionary = this.m_Datas.BuffDictionary;
                    foreach (BuffInfoItem data in buffDictionary)
                    {
                        GameData.Instance.BuffDictionary[data.BuffId] = data;
                    }
                    // BuffConfig.Load is called only after every buff row in this list has been
                    // written, so it runs after the table is full rather than partway through.
                    BuffConfig.Load();
                    break;
                
                case "cardproperty":

            // Card rows are written to CardInfoDictionary. Ids 1001 to 1037 also build
            // RoleCardInfo objects with their skills, and hero cards among those reach the
            // leader's AllHeroList.
            List<CardPropertyItem> cardProperty = this.m_Datas.CardInfoDictionary;

            // The leader's lists are replaced or cleared before the loop, so running this table
            // again does not pile heroes on top of a previous run. CardList and EnemyList end this
            // case as new, empty lists.
            Leader.Instance.CardList = new ArrayList();
            Leader.Instance.EnemyList = new ArrayList();
            Leader.Instance.AllHeroList.Clear();

            foreach (CardPropertyItem data in cardProperty)
            {
                GameData.Instance.CardInfoDictionary[data.CardId] = data;
                // The check comes after the row is stored. An abort therefore keeps every card
                // written so far, including this one, and can leave AllHeroList only partly
                // filled.
                if (this.m_IsAborted)
                    return;

                // The range is inclusive and covers 37 ids. Ids 1001 and 1037 build a
                // RoleCardInfo; 1000 and 1038 get only the dictionary entry above.
                if (data.CardId >= 1001 && data.CardId <= 1037)
                {
                    // A new card starts at level, quality and star 1 with zero current and max
                    // experience. Its other fields are copied from the row, with UnitType and
                    // Profession cast from their int columns to the enums.
                    RoleCardInfo cardInfo = new RoleCardInfo();
                    cardInfo.Avartor = data.CardIcon;
                    cardInfo.CardId = data.CardId;
                    cardInfo.HeadIcon = data.HeadIcon;
                    cardInfo.Type = (UnitType)data.UnitType;
                    cardInfo.CardName = data.CardName;
                    cardInfo.ModelName = data.ResName;
                    cardInfo.CardSkillInfo = new List<CardSkillInfo>();
                    cardInfo.CurLevel = 1;
                    cardInfo.Profession = (EnumLibrary.CardProfession)data.Profession;
                    cardInfo.QualityLevel = 1;
                    cardInfo.StarLevel = 1;
                    cardInfo.CurExp = 0;
                    cardInfo.MaxExp = 0;
                    // SystemType takes the Nian column, which the hero test below also reads.
                    cardInfo.SystemType = data.Nian;
                    cardInfo.StoneId = data.StoneId;

                    // Skill ids come from SkillList first, then TaskList ids are appended, both
                    // separated by '#'. CardSkillInfo therefore lists the SkillList entries first,
                    // each part in column order, and a repeated id gets a second entry.
                    List<int> skillList = SwitchUtil.Split2Int(data.SkillList, '#');
                    skillList.AddRange(SwitchUtil.Split2Int(data.TaskList, '#'));
                    int i = 0;

                    foreach (int skillID in skillList)
                    {
                        // Every listed id is expected to be present in SkillDictionary already.
                        // That table is filled by the skills case, so a card naming a skill that
                        // was never loaded cannot be built here.
                        SkillInfoItem item = GameData.Instance.SkillDictionary[skillID];
                        CardSkillInfo skillInfo = new CardSkillInfo();
                        skillInfo.SkillId = skillID;
                        skillInfo.SkillIcon = item.SkillIcon;
                        skillInfo.SkillLevel = 1;
                        // SkillMaxLevel takes the leader's level at the moment this table is read.
                        // A later level change does not update skills built here.
                        skillInfo.SkillMaxLevel = Leader.Instance.Level;
                        skillInfo.SkillName = item.SkillName;
                        skillInfo.SkillQuality = EnumLibrary.ItemQuality.LEVEL_BLUE;
                        skillInfo.SkillType = (EnumLibrary.SkillType)item.SkillType;
                        // Commands are looked up in CommandLibrary by the skill's ExcuteId.
                        // UpdateCommandLevel is called only after SkillLevel has been set to 1.
                        skillInfo.Commands = CommandLibrary.GetIntance().GetCommand(item.ExcuteId);
                        skillInfo.UpdateCommandLevel();
                        // Every skill type except NORMAL and ACTIVE is flagged IsActive. NORMAL
                        // and ACTIVE skills keep whatever value a new CardSkillInfo starts with.
                        if (skillInfo.SkillType != EnumLibrary.SkillType.SKILL_NORMAL && skillInfo.SkillType != EnumLibrary.SkillType.SKILL_ACTIVE)
                        {
                            skillInfo.IsActive = true;
                        }
                        // Four types go into StudySkillList: NORMAL, ACTIVE, GENIUS and
                        // ADDITIONAL. A GENIUS skill is therefore both listed here and flagged
                        // IsActive, while a NORMAL skill is only listed here.
                        if ((skillInfo.SkillType == EnumLibrary.SkillType.SKILL_NORMAL || skillInfo.SkillType == EnumLibrary.SkillType.SKILL_ACTIVE ||
                             skillInfo.SkillType == EnumLibrary.SkillType.SKILL_GENIUS || skillInfo.SkillType == EnumLibrary.SkillType.SKILL_ADDITIONAL))
                        {
                            cardInfo.StudySkillList.Add(skillID);
                        }
                        // Every listed id gets a CardSkillInfo whatever its type, so CardSkillInfo
                        // can hold skills that StudySkillList does not.
                        cardInfo.CardSkillInfo.Add(skillInfo);
                        i++;
                    }

                    // Only hero cards with a non-zero Nian are added to AllHeroList. For example,
                    // card 1005 with UnitType Hero and Nian 0 is built, but this method does not
                    // keep it anywhere.
                    if (data.UnitType == (int)UnitType.Hero && data.Nian != 0)
                    {
                        Leader.Instance.AllHeroList.Add(cardInfo);
                    }
                }
            }
                    break;
                
                case "teamexpupdate":
                    // Experience tables are keyed by Level rather than by an id, so lookups use
                    // the level number as written in each row.
                    List<TeamUpdateExpItem> teamUpdateExpDictionary = this.m_Datas.TeamUpdateExpDictionary;
                    foreach (TeamUpdateExpItem data in teamUpdateExpDictionary)
                    {
                        GameData.Instance.TeamUpdateExpDictionary[data.Level] = data;
                    }
                    break;
                
                case "cardexpupdate":
                    // Card experience is kept apart from team experience, so the same Level can
                    // appear in both tables.
                    List<CardUpdateExpItem> cardUpdateExpDictionary = this.m_Datas.CardUpdateExpDictionary;
                    foreach (CardUpdateExpItem data in cardUpdateExpDictionary)
                    {
                        GameData.Instance.CardUpdateExpDictionary[data.Level] = data;
                    }
                    break;
                
                case "cmds":
                    // Unlike most cases, command rows are not written into a GameData table; the
                    // whole list goes to CommandLibrary in one call.
                    List<CommandDataConfigItem> cmdDictionary = this.m_Datas.CommandDictionary;
                    CommandLibrary.GetIntance().InitCmdData(cmdDictionary);
                    break;
    
                case "operations":
                    // Operation rows also go to CommandLibrary as one whole list rather than row
                    // by row.
                    List<OperationDataConfigItem> operationDictionary = this.m_Datas.OperationDictionary;
                    CommandLibrary.GetIntance().InitOperationData(operationDictionary);
                    break;
                
                case "consumeitem":
                    // The consume, equip, tool and stone item cases each write to their own table,
                    // keyed by ItemId. The same ItemId in two of these tables does not clash.
                    List<ConsumeInfoItem> consumeItemDictionary = this.m_Datas.ConsumeItemDictionary;
                    foreach (ConsumeInfoItem data in consumeItemDictionary)
                    {
                        GameData.Instance.ConsumeItemDictionary[data.ItemId] = data;
                    }                    
                    break;            
                
                case "equipitem":
                    List<EquipInfoItem> equipDictionary = this.m_Datas.EquipDictionary;
                    foreach (EquipInfoItem data in equipDictionary)
                    {
                        GameData.Instance.EquipDictionary[data.ItemId] = data;
                    }
                    break;            
                
                case "toolitem":
                    List<ToolInfoItem> toolItemDictionary = this.m_Datas.ToolItemDictionary;
                    foreach (ToolInfoItem data in toolItemDictionary)
                    {
                        GameData.Instance.ToolItemDictionary[data.ItemId] = data;
                    }
                    break;            
                
                case "stoneitem":
                    List<StoneInfoItem> stoneItemDictionary = this.m_Datas.StoneItemDictionary;
                    foreach (StoneInfoItem data in stoneItemDictionary)
                    {
                        GameData.Instance.StoneItemDictionary[data.ItemId] = data;
                    }
                    break;                
    
                case "rewardmissionitem":
                    // Reward missions are keyed by MissionId.
                    List<RewardMissionInfoItem> rewardMissionDictionary = this.m_Datas.RewardMissionDictionary;
                    foreach (RewardMissionInfoItem data in rewardMissionDictionary)
                    {
                        GameData.Instance.RewardMissionDictionary[data.MissionId] = data;
                    }
                    break;                

                case "heexploredst":
                    // Explore destinations are keyed by DiscoveryId.
                    List<HunterExploreDstItem> hunterExploreDstDictionary = this.m_Datas.HunterExploreDstDictionary;
                    foreach (HunterExploreDstItem data in hunterExploreDstDictionary)
                    {
                        GameData.Instance.HunterExploreDstDictionary[data.DiscoveryId] = data;
                    }
                    break;             
                
                case "hespecialty":
                    // Specialty rows are keyed by heroId, giving one entry per hero. With a
                    // Dictionary-backed table, a second row for the same hero replaces the first.
                    List<HunterExploreSpecialtyItem> HunterSpecialtyItem = this.m_Datas.HunterExploreSpecialtyDictionary;
                    foreach (HunterExploreSpecialtyItem data in HunterSpecialtyItem)
                    {
                        GameData.Instance.HunterExploreSpecialtyDictionary[data.heroId] = data;
                    }
                    break;

                case "specialty":
                    // Specialty goods are keyed by goodid, in a table separate from the per-hero
                    // specialty table above.
                    List<SpecialtyItem> specialtyItemList = this.m_Datas.SpecialtyDictionary;
                    foreach (SpecialtyItem data in specialtyItemList)
                    {
                        GameData.Instance.SpecialtyDictionary[data.goodid] = data;
                    }
                    break;
                     
                case "fetters":
                    // Fetter rows are keyed by JbId.
                    List<HunterExploreFettersItem> pHunterExploreFettersItem = this.m_Datas.HunterExploreFettersDictionary;
                    foreach (HunterExploreFettersItem data in pHunterExploreFettersItem)
                    {
                        GameData.Instance.HunterExploreFettersDictionary[data.JbId] = data;
                    }
                    break; 
                    
                case "uiguide":
                    // UI guide and UI group guide rows go to separate tables, each keyed by its
                    // own Id, so matching Ids in the two do not collide.
                    List<UIGuideItem> pUIGuideItem = this.m_Datas.UIGuideDictionary;
                    foreach (UIGuideItem data in pUIGuideItem)
                    {
                        GameData.Instance.UIGuideDictionary[data.Id] = data;
                    }
                    break;      
                    
                case "uigroupguide":
                    List<UIGroupGuideItem> pUIGroupGuideItem = this.m_Datas.UIGroupGuideDictionary;
                    foreach (UIGroupGuideItem data in pUIGroupGuideItem)
                    {
                        GameData.Instance.UIGroupGuideDictionary[data.Id] = data;
                    }
                    break;
    
                    
                case "targetselect":
                    // Target selectors are keyed by SelectorId.
                    List<TargetSelectorItem> pTargetSelectorItem = this.m_Datas.TargetSelectorDictionary;
                    foreach (TargetSelectorItem data in pTargetSelectorItem)
                    {
                        GameData.Instance.TargetSelectorDictionary[data.SelectorId] = data;
                    }
                    break;
                
                case "vipUpgrade":
                    // VIP rows are keyed by vipLv, so each VIP level has one entry.
                    List<VipUpgrad> pVipDiamond = this.m_Datas.VipDiamond;
                    foreach (VipUpgrad data in pVipDiamond)
                    {
                        GameData.Instance.VipDiamond[data.vipLv] = data;
                    }
                    break;
                                        
                case "worldBossSkills":
                    // World boss skill rows are keyed by bossId, giving one entry per boss. With a
                    // Dictionary-backed table, a boss listed on several rows keeps only its last
                    // row.
                    List<WorldBossSkills> worldBossSkillsDictionary = this.m_Datas.WorldBossSkillsDictionary;
                    foreach (WorldBossSkills data in worldBossSkillsDictionary)
                    {
                        GameData.Instance.WorldBossSkillsDictionary[data.bossId] = data;
                    }
                    break;            
                
                case "hunterMapData":
                    // Hunter map rows are keyed by hunterMapID.
                    List<HunterMapItem> hunterMapItemDictionary = this.m_Datas.HunterMapItemDictionary;
                    foreach (HunterMapItem data in hunterMapItemDictionary)
                    {
                        GameData.Instance.HunterMapItemDictionary[data.hunterMapID] = data;
                    }
                    break;            
                
                case "mindRankData":
                    // Rank rows are keyed by rankBegin, so only ranks that begin a row have an
                    // entry. Rows starting at 1 and 11 give keys 1 and 11, and nothing under 5.
                    List<MindRankItem> mindRankItemDictionary = this.m_Datas.MindRankItemDictionary;
                    foreach (MindRankItem rankItem in mindRankItemDictionary)
                    {
                        GameData.Instance.MindRankItemDictionary[rankItem.rankBegin] = rankItem;
                    }
                    break;            
                
                case "guildBuildData":
                    // Guild buildings are keyed by id; their level rows below are keyed by keyLv
                    // in a separate table.
                    List<GuildBuild> GuildBuildItemDictionary = this.m_Datas.GuildBuildDictionary;
                    foreach (GuildBuild guildBuildItem in GuildBuildItemDictionary)
                    {
                        GameData.Instance.GuildBuildDictionary[guildBuildItem.id] = guildBuildItem;
                    }
                    break;               
    
                case "guildBuildLvData":
                    List<GuildBuildLv> GuildBuildLvItemDictionary = this.m_Datas.GuildBuildLvDictionary;
                    foreach (GuildBuildLv guildBuildLvItem in GuildBuildLvItemDictionary)
                    {
                        GameData.Instance.GuildBuildLvDictionary[guildBuildLvItem.keyLv] = guildBuildLvItem;
                    }
                    break;     
                                
                case "robResourceData":
                    // Rob resource rows are keyed by id.
                    List<RobResourceData> RobResourceDictionary = this.m_Datas.RobResourceDictionary;
                    foreach (RobResourceData robResourceItem in RobResourceDictionary)
                    {
                        GameData.Instance.RobResourceDictionary[robResourceItem.id] = robResourceItem;
                    }
                    break;
                  
                case "countdown":
                    // Countdown rows and, below, menu show rows are both keyed by their index
                    // field, in separate tables.
                    List<MainMenuAdventureTime> MainMenuAdventureTimeDictionary = this.m_Datas.MainMenuAdventureTimeDictionary;
                    foreach (MainMenuAdventureTime mainMenuAdventureTimeItem in MainMenuAdventureTimeDictionary)
                    {
                        GameData.Instance.MainMenuAdventureTimeDictionary[mainMenuAdventureTimeItem.index] = mainMenuAdventureTimeItem;
                    }
                    break;   
                    
                case "menuShow":
                    List<FetterShow> FetterShowDictionary = this.m_Datas.FetterShowDictionary;
                    foreach (FetterShow fetterShowItem in FetterShowDictionary)
                    {
                        GameData.Instance.FetterShowDictionary[fetterShowItem.index] = fetterShowItem;
                    }
                    break;              
               
                case "equipmentData":
                    // Equipment rows are keyed by suitId, so rows that share a suit leave a single
                    // entry in a Dictionary-backed table.
                    List<EquipmentData> EquimentDataDictionary = this.m_Datas.EquimentDataDictionary;
                    foreach (EquipmentData Item in EquimentDataDictionary)
                    {
                        GameData.Instance.EquimentDataDictionary[Item.suitId] = Item;
                    }
                    break;   

                case "systemSettingPicture":
                    // Setting pictures are keyed by cardID.
                    List<SystemSettingPicture> systemSettingPictureDictionary = this.m_Datas.SystemSettingPictureDictionary;
                    foreach (SystemSettingPicture data in systemSettingPictureDictionary)
                    {
                        GameData.Instance.SystemSettingPictureDictionary[data.cardID] = data;
                    }
                    break;   
                
                case "privilege":
                    List<VipPrivilege> PrivilegeDictionary = this.m_Datas.PrivilegeDictionary;
                    foreach (VipPrivilege Item in PrivilegeDictionary)
                    {
                        // Privilege keys are one less than the row's number, so number 1 is stored
                        // at 0 and number 5 at 4.
                        GameData.Instance.PrivilegeDictionary[Item.number - 1] = Item;
                    }
                    break;    
                
                case "mapstage":
                    // Map stages are keyed by MapStageId. MapStageConfig.Load at the end of the
                    // method runs after this table has been copied, provided the key was reached.
                    List<MapStageItem> MapStageItemDictionary = this.m_Datas.MapStageDictionary;
                    foreach (MapStageItem MapStageItem in MapStageItemDictionary)
                    {
                        GameData.Instance.MapStageDictionary[MapStageItem.MapStageId] = MapStageItem;
                    }
                    break;        
                
                case "shopitem":
                    // Shop rows are keyed by GoodsId.
                    List<ShopItem> ShopItemDictionary = this.m_Datas.ShopItemDictionary;
                    foreach (ShopItem ShopItem in ShopItemDictionary)
                    {
                        GameData.Instance.ShopItemDictionary[ShopItem.GoodsId] = ShopItem;
                    }
                    break;    
                
                case "skilleditor":                    

                    // Skill-editor rows are reworked in place before they are stored. Each
                    // non-zero bullet gets an attack effect and an explosion effect, attack
                    // effects are filed into step lists, bullets are sorted by show time, and
                    // AnimationData timelines are built from effects, shakes and bullets.
                    List<SkillEditorProtocol> SkillEditorDictionary = this.m_Datas.SkillEditorDictionary;

                    // Reassigned for every non-zero bullet, so no effect object is shared between
                    // bullets even though the variable lives outside the loops.
                    EffectEditorConfigItem effect = null;
                    foreach (SkillEditorProtocol skillEditorItem in SkillEditorDictionary)
                    {
                        // Bullets with id 0 are collected here and removed only after the
                        // animation data is built. Removing them from BulletConfig inside the
                        // foreach over it would throw InvalidOperationException.
                        List<BulletEditorConfigItem> emptyList = new List<BulletEditorConfigItem>();
                        int index = 0;                        
                        foreach (BulletEditorConfigItem item in skillEditorItem.BulletConfig)
                        {
                            // ExtParams is '#'-separated: infos[0] is a digit code, infos[1] holds
                            // the attack rotation and sound, and infos[2] holds the explosion
                            // rotation and sound. For example, "2103#0|90|0|a#0|0|0|b" gives step
                            // 1, attack ShowAreaType 1, IsReverse false and explosion ShowAreaType
                            // 3.
                            string[] infos = item.ExtParams.Split('#');
                            index++;
                            // Id-0 bullets get no effects and keep the CurActionStep their row
                            // gives.
                            if (item.BulletId == 0)
                            {
                                emptyList.Add(item);
                                continue;
                            }
                            
                            if (item.BulletId != 0)
                            {
                                effect = new EffectEditorConfigItem();
                                // DelayTime is read before the EmptyEffect swap below, so the
                                // attack effect keeps the row's original show time.
                                effect.DelayTime = item.BulletShowTime;
                                effect.EffectName = item.BulletResName;
                                // When the attack effect is named EmptyEffect, the bullet's show
                                // time becomes its ExploreDelayTime. That new value drives the
                                // bullet sort and the event times added to the timelines.
                                if (effect.EffectName.Equals("EmptyEffect"))
                                {
                                    item.BulletShowTime = item.ExploreDelayTime;
                                }
                                effect.LifeTime = item.AttackEffectLastTime;
                                effect.Part = item.AttackTargetPosition;
                                // The second segment must have at least four '|' parts: three
                                // numbers, then a sound name. Fewer parts throw
                                // IndexOutOfRangeException, and a part that is not a number makes
                                // float.Parse throw FormatException.
                                if (infos.Length > 1)
                                {
                                    string[] dir = infos[1].Split('|');
                                    effect.RotationX = float.Parse(dir[0]);
                                    effect.RotationY = float.Parse(dir[1]);
                                    effect.RotationZ = float.Parse(dir[2]);
                                    effect.SoundName = dir[3];
                                }
                                
                                // ExtParams is rebuilt as code#sound so the per-step pass below
                                // can split it again and read the sound back from index 1. With no
                                // second segment, the sound part is whatever SoundName a new
                                // EffectEditorConfigItem holds.
                                effect.ExtParams = infos[0] + "#" + effect.SoundName;
                                effect.ScaleX = item.AttackScaleX;
                                effect.ScaleY = item.AttackScaleY;
                                effect.ScaleZ = item.AttackScaleZ;
                                effect.ScaleW = item.AttackScaleW;
                                effect.SkillStep = 1;
                                effect.x = item.AttackX;
                                effect.y = item.AttackY;
                                effect.z = item.AttackZ;
                                // Character 1 of the code sets ShowAreaType, and character 2 sets
                                // IsReverse only when it is '1'. Shorter codes fall back to 0 and
                                // false: "2" gives 0 and false, and "21" gives 1 and false.
                                effect.ShowAreaType = infos[0].Length > 1 ? int.Parse(infos[0].Substring(1, 1)) : 0;
                                effect.IsReverse = infos[0].Length > 2 ? int.Parse(infos[0].Substring(2, 1)) == 1 ? true : false : false;
                                item.BulletAttackEffect = effect;
                                // Actions other than "skill" have a single step, so every bullet
                                // is placed on step 0 and its effect can only go to ConfigList[0].
                                if (skillEditorItem.ActionName != "skill")
                                {
                                    item.CurActionStep = 0;
                                    // Only bullet ids 1 and -1 put their attack effect into a
                                    // step's EffectList; other non-zero ids keep the effect only
                                    // on the bullet itself.
                                    if (item.BulletId == 1 || item.BulletId == -1)
                                        skillEditorItem.ConfigList[0].EffectList.Add(effect);
                                }
                                else
                                {
                                    // For "skill", the first character of ExtParams is a 1-based
                                    // step: '2' gives CurActionStep 1 and ConfigList[1].
                                    // ConfigList must reach that index, and a leading '0' gives
                                    // -1, which is not a usable index.
                                    item.CurActionStep = int.Parse(item.ExtParams.Substring(0, 1)) - 1;
                                    if (item.BulletId == 1 || item.BulletId == -1)
                                        skillEditorItem.ConfigList[item.CurActionStep].EffectList.Add(effect);
                                }
                            }
                            
                            if (item.BulletId != 0)
                            {
                                // The explosion effect starts with delay 0 and uses
                                // ExploreLastTime as its life time, or 3 when that column is 0.
                                item.BulletExploreEffect = new EffectEditorConfigItem();
                                item.BulletExploreEffect.DelayTime = 0;
                                item.BulletExploreEffect.EffectName = item.ExploreRes;
                                item.BulletExploreEffect.LifeTime = item.ExploreLastTime == 0 ? 3f : item.ExploreLastTime;
                                item.BulletExploreEffect.Part = item.HurtPosition; 
                                // The third segment follows the same four-part rule as the second;
                                // without it the explosion effect's rotation fields are not set.
                                if (infos.Length > 2)
                                {
                                    string[] dir = infos[2].Split('|');
                                    item.BulletExploreEffect.RotationX = float.Parse(dir[0]);
                                    item.BulletExploreEffect.RotationY = float.Parse(dir[1]);
                                    item.BulletExploreEffect.RotationZ = float.Parse(dir[2]);
                                    item.BulletExploreEffect.SoundName = dir[3];
                                }
                                
                                item.BulletExploreEffect.ExtParams = infos[0] + "#" + item.BulletExploreEffect.SoundName;
                                // Character 3 sets the explosion ShowAreaType. When the code has
                                // three characters or fewer it defaults to 1, not 0 as for the
                                // attack effect.
                                item.BulletExploreEffect.ShowAreaType = infos[0].Length > 3 ? int.Parse(infos[0].Substring(3, 1)) : 1;
                                item.BulletExploreEffect.ScaleX = item.ExploreScaleX;
                                item.BulletExploreEffect.ScaleY = item.ExploreScaleY;
                                item.BulletExploreEffect.ScaleZ = item.ExploreScaleZ;
                                item.BulletExploreEffect.ScaleW = item.ExploreScaleW;
                                item.BulletExploreEffect.SkillStep = 1;
                                item.BulletExploreEffect.x = item.ExploreX;
                                item.BulletExploreEffect.y = item.ExploreY;
                                item.BulletExploreEffect.z = item.ExploreZ;
                            }
                        }
                        
                        // Bullets are sorted by ascending show time using CompareBulletShowTimes.
                        // List.Sort is not stable, so bullets with equal times may change their
                        // relative order.
                        skillEditorItem.BulletConfig.Sort(CompareBulletShowTimes);
                        skillEditorItem.AnimationData = new List<AnimationData>();
                        
                        // A "skill" action gets one AnimationData per step, named skill0, skill1
                        // and so on. ActionStepNum must not be larger than the number of entries
                        // in ConfigList.
                        if (skillEditorItem.ActionName == "skill")
                        {
                            for (int i = 0; i < skillEditorItem.ActionStepNum; i++)
                            {
                                AnimationData data = new AnimationData();
                                data.Name = skillEditorItem.ActionName + i;
                                data.NameEnum = AnimationName.AnimationString2Enum(data.Name);
                                // Each step's LifeTime comes from its config's LastTime.
                                data.LifeTime = skillEditorItem.ConfigList[i].LastTime;                                
                                data.EventTime = new List<float>();
                                foreach (EffectEditorConfigItem effectItem in skillEditorItem.ConfigList[i].EffectList)
                                {
                                    // EventTime keeps only distinct times. Contains compares
                                    // floats exactly, so 0.5 and 0.50001 are both kept.
                                    if (!data.EventTime.Contains(effectItem.DelayTime))
                                    {
                                        data.EventTime.Add(effectItem.DelayTime);
                                    }
                                    
                                    // Every effect in the step's list, including those added from
                                    // bullets above, has its display fields read again from its
                                    // ExtParams. For bullet effects this yields the same
                                    // ShowAreaType and IsReverse, and SoundName becomes the second
                                    // segment when there is one.
                                    string[] infos = effectItem.ExtParams.Split('#');
                                    effectItem.ShowAreaType = infos[0].Length > 1 ? int.Parse(infos[0].Substring(1, 1)) : 0;
                                    effectItem.IsReverse = infos[0].Length > 2 ? int.Parse(infos[0].Substring(2, 1)) == 1 ? true : false : false;
                                    effectItem.SoundName = infos.Length > 1 ? infos[1] : effectItem.SoundName;
                                }
                                
                                foreach (ShakeEditorConfigItem shakeItem in skillEditorItem.ShakeConfig)
                                {
                                    // Shake ActionStep is 1-based: a shake with ActionStep 2 adds
                                    // its start time to step i = 1, and ActionStep 0 or below adds
                                    // to no step.
                                    if (shakeItem.ActionStep > 0 && i + 1 == shakeItem.ActionStep)
                                    {
                                        if (!data.EventTime.Contains(shakeItem.StartShakeTime))
                                        {
                                            data.EventTime.Add(shakeItem.StartShakeTime);
                                        }
                                    }
                                }
                                
                                foreach (BulletEditorConfigItem item in skillEditorItem.BulletConfig)
                                {
                                    // A bullet adds its explosion and show times to its own step
                                    // only; an id-0 bullet keeps the step its row gives.
                                    if (item.CurActionStep != i)
                                        continue;
                                    if (!data.EventTime.Contains(item.ExploreDelayTime))
                                    {
                                        data.EventTime.Add(item.ExploreDelayTime);                                        
                                    }
                                    if (!data.EventTime.Contains(item.BulletShowTime))
                                    {
                                        data.EventTime.Add(item.BulletShowTime);
                                    }
                                }
                                
                                // Sorted ascending so the timeline is in time order, whatever
                                // order the effects, shakes and bullets were added in.
                                data.EventTime.Sort(CompareEventTimes);
                                data.SpeedDatas = new List<SpeedData>();
                                // A speed segment is added only when the step's SlowEndTime is
                                // positive; zero or a negative value leaves SpeedDatas empty for
                                // that step.
                                if (skillEditorItem.ConfigList[i].SlowEndTime > 0)
                                {
                                    SpeedData sps = new SpeedData(skillEditorItem.ConfigList[i].ActionDelayTime, skillEditorItem.ConfigList[i].SlowEndTime, skillEditorItem.ConfigList[i].PlayFrameFactor, skillEditorItem.ConfigList[i].SpeedAccelerate);
                                    data.SpeedDatas.Add(sps);
                                }
                                
                                skillEditorItem.AnimationData.Add(data);
                            }
                        }
                        else
                        {
                            // The loop body runs once, building a single AnimationData for the
                            // whole action. idle0 and idle1 get none, so their AnimationData list
                            // stays empty and their effects are neither re-read nor merged.
                            for (int step = 0; step < 1; step++)
                            {
                                if (skillEditorItem.ActionName == "idle1" || skillEditorItem.ActionName == "idle0")
                                {
                                    continue;
                                }
                                AnimationData data = new AnimationData();
                                data.Name = skillEditorItem.ActionName;
                                data.NameEnum = AnimationName.AnimationString2Enum(data.Name);
                                // LifeTime stays 0 here, whereas skill steps copy LastTime from
                                // their config.
                                data.LifeTime = 0;                                
                                data.EventTime = new List<float>();
                                data.SpeedDatas = new List<SpeedData>();                                
                                
                                foreach (ShakeEditorConfigItem shakeItem in skillEditorItem.ShakeConfig)
                                {
                                    // Any shake with a positive ActionStep counts here, whichever
                                    // step it names, because the whole action shares one timeline.
                                    if (shakeItem.ActionStep > 0)
                                    {
                                        if (!data.EventTime.Contains(shakeItem.StartShakeTime))
                                        {
                                            data.EventTime.Add(shakeItem.StartShakeTime);
                                        }
                                    }
                                }
                                
                                foreach (BulletEditorConfigItem item in skillEditorItem.BulletConfig)
                                {
                                    // Id-0 bullets are skipped explicitly here, since this branch
                                    // has no step filter.
                                    if (item.BulletId == 0)
                                        continue;
                                    if (!data.EventTime.Contains(item.ExploreDelayTime))
                                    {
                                        data.EventTime.Add(item.ExploreDelayTime);                                        
                                    }
                                    if (!data.EventTime.Contains(item.BulletShowTime))
                                    {
                                        data.EventTime.Add(item.BulletShowTime);
                                    }
                                    
                                }        
                                
                                // Every step config feeds this one timeline. Each effect's fields
                                // are re-read and its delay added, and each step with a positive
                                // SlowEndTime adds its own SpeedData, so one action can carry
                                // several.
                                for (int i = 0; i < skillEditorItem.ActionStepNum; i++)
                                {
                                    foreach (EffectEditorConfigItem effectItem in skillEditorItem.ConfigList[i].EffectList)
                                    {
                                        string[] infos = effectItem.ExtParams.Split('#');
                                        effectItem.ShowAreaType = infos[0].Length > 1 ? int.Parse(infos[0].Substring(1, 1)) : 0;
                                        effectItem.IsReverse = infos[0].Length > 2 ? int.Parse(infos[0].Substring(2, 1)) == 1 ? true : false : false;
                                        effectItem.SoundName = infos.Length > 1 ? infos[1] : effectItem.SoundName;

                                        // Effects from step 1 and up are appended to
                                        // ConfigList[0]'s list, so once this loop finishes, step 0
                                        // holds every effect of the action. Step 0's own effects
                                        // are not added a second time.
                                        if (i > 0)
                                            skillEditorItem.ConfigList[0].EffectList.Add(effectItem);
                                        
                                        if (!data.EventTime.Contains(effectItem.DelayTime))
                                        {
                                            data.EventTime.Add(effectItem.DelayTime);
                                        }
                                    }
                                    
                                    if (skillEditorItem.ConfigList[i].SlowEndTime > 0)
                                    {
                                        SpeedData sps = new SpeedData(skillEditorItem.ConfigList[i].ActionDelayTime, skillEditorItem.ConfigList[i].SlowEndTime, skillEditorItem.ConfigList[i].PlayFrameFactor, skillEditorItem.ConfigList[i].SpeedAccelerate);
                                        data.SpeedDatas.Add(sps);
                                    }
                                }
                                
                                // Sorted ascending once all steps have contributed, so times from
                                // later steps fall into place.
                                data.EventTime.Sort(CompareEventTimes);
                                
                                skillEditorItem.AnimationData.Add(data);
                            }
                        }
                        
                        // Removal comes after every loop over BulletConfig, so an id-0 bullet can
                        // still add times in the skill step pass but is gone from the stored row.
                        foreach (BulletEditorConfigItem item in emptyList)
                        {
                            skillEditorItem.BulletConfig.Remove(item);
                        }
                        
                        // The stored object is the same row, now carrying bullet effects, sorted
                        // bullets and animation data, keyed by SkillId.
                        GameData.Instance.SkillEditorDictionary[skillEditorItem.SkillId] = skillEditorItem;
                    }
                    break;             
                                        
                case "wndlayout":
                    List<WndLayoutItem> wndLayoutPrototype = this.m_Datas.WndLayoutDictionary;
                    foreach (WndLayoutItem Item in wndLayoutPrototype)
                    {
                        // Window layouts are keyed by WindowName, a string rather than a number.
                        GameData.Instance.WndLayoutDictionary[Item.WindowName] = Item;
                    }
                    break;                
                
                case "spinedata":
                    List<SpineData> spineDataDictionary = this.m_Datas.SpineDataDictionary;
                    foreach (SpineData data in spineDataDictionary)
                    {
                        // Spine rows are keyed by SkillId, in a table separate from the
                        // skill-editor table above.
                        GameData.Instance.SpineDataDictionary[data.SkillId] = data;
                    }
                    break;  
                    
                case "dialogueEx":           
                    List<DialogueExItem> DialogueExItemDictionary = this.m_Datas.DialogueExDictionary;
                    foreach (DialogueExItem Item in DialogueExItemDictionary)
                    {
                        GameData.Instance.DialogueExDictionary[Item.Id] = Item;
                    }
                    break;        
                
                case "chapter":           
                    List<ChapterItem> ChapterItemDictionary = this.m_Datas.ChapterDictionary;
                    foreach (ChapterItem Item in ChapterItemDictionary)
                    {
                        GameData.Instance.ChapterDictionary[Item.Id] = Item;
                    }
                    break;        
                
                case "mapOfChapter":           
                    // Chapter map rows are keyed by mapId.
                    List<MapOwnItem> MapOwnItemDictionary = this.m_Datas.MapOwnItemDictionary;
                    foreach (MapOwnItem Item in MapOwnItemDictionary)
                    {
                        GameData.Instance.MapOwnItemDictionary[Item.mapId] = Item;
                    }
                    break;        
                
                case "stage":           
                    // Stages are keyed by StageId; guild stages below use a separate table with
                    // the same field name.
                    List<StageItem> StageDictionary = this.m_Datas.StageDictionary;
                    foreach (StageItem Item in StageDictionary)
                    {
                        GameData.Instance.StageDictionary[Item.StageId] = Item;
                    }
                    break;          
                
                case "textLib":           
                    List<TextLibItem> TextLibItemDictionary = this.m_Datas.TextLibDictionary;
                    foreach (TextLibItem Item in TextLibItemDictionary)
                    {
                        GameData.Instance.TextLibDictionary[Item.Id] = Item;
                    }
                    break;           
                
                case "avatarTips":           
                    List<AvatarTipsItem> AvatarTipsDictionary = this.m_Datas.AvatarTipsDictionary;
                    foreach (AvatarTipsItem Item in AvatarTipsDictionary)
                    {
                        GameData.Instance.AvatarTipsDictionary[Item.Id] = Item;
                    }
                    break;  
                
                case "loadingTips":           
                    List<LoadingTipsItem> LoadingTipsDictionary = this.m_Datas.LoadingTipsDictionary;
                    foreach (LoadingTipsItem Item in LoadingTipsDictionary)
                    {
                        GameData.Instance.LoadingTipsDictionary[Item.Id] = Item;
                    }
                    break;   
                
                case "lineup":           
                    List<LineupItem> LineupDictionary = this.m_Datas.LineupDictionary;
                    foreach (LineupItem Item in LineupDictionary)
                    {
                        GameData.Instance.LineupDictionary[Item.Id] = Item;
                    }
                    break;  
                
                case "cardborn":           
                    // Card birth rows are keyed by BornId.
                    List<CardBornItem> CardBornDictionary = this.m_Datas.CardBornDictionary;
                    foreach (CardBornItem Item in CardBornDictionary)
                    {
                        GameData.Instance.CardBornDictionary[Item.BornId] = Item;
                    }
                    break;   
                
                case "dialogueitem":           
                    List<DialogueInfoItem> DialogueDictionary = this.m_Datas.DialogueDictionary;
                    foreach (DialogueInfoItem Item in DialogueDictionary)
                    {
                        GameData.Instance.DialogueDictionary[Item.Id] = Item;
                    }
                    break;      
                
                case "stepitem":           
                    List<StepInfoItem> StepDictionary = this.m_Datas.StepDictionary;
                    foreach (StepInfoItem Item in StepDictionary)
                    {
                        GameData.Instance.StepDictionary[Item.Id] = Item;
                    }
                    break;     
                
                case "stepgroupitem":           
                    List<StepGroupInfoItem> StepGroupDictionary = this.m_Datas.StepGroupDictionary;
                    foreach (StepGroupInfoItem Item in StepGroupDictionary)
                    {
                        GameData.Instance.StepGroupDictionary[Item.Id] = Item;
                    }
                    break;             
                
                case "equipcompose":           
                    // Equip compose rows and the general compose rows below are both keyed by
                    // CompId, but in separate tables.
                    List<EquipExpressionItem> equipComposeDictionary = this.m_Datas.EquipComposeDictionary;
                    foreach (EquipExpressionItem Item in equipComposeDictionary)
                    {
                        GameData.Instance.EquipComposeDictionary[Item.CompId] = Item;
                    }
                    break;    
                
                case "updatestar":           
                    // Star, quality and skill upgrade rows are keyed by the level each row
                    // describes: StarLevel, QualityLevel and SkillLevel.
                    List<UpdateStarItem> updateStarDictionary = this.m_Datas.UpdateStarDictionary;
                    foreach (UpdateStarItem Item in updateStarDictionary)
                    {
                        GameData.Instance.UpdateStarDictionary[Item.StarLevel] = Item;
                    }
                    break;           
                
                case "updatequality":           
                    List<UpdateQualityItem> updateQualityDictionary = this.m_Datas.UpdateQualityDictionary;
                    foreach (UpdateQualityItem Item in updateQualityDictionary)
                    {
                        GameData.Instance.UpdateQualityDictionary[Item.QualityLevel] = Item;
                    }
                    break;       
                                
                case "updateskill":           
                    List<UpdateSkillItem> UpdateSkillDictionary = this.m_Datas.UpdateSkillDictionary;
                    foreach (UpdateSkillItem Item in UpdateSkillDictionary)
                    {
                        GameData.Instance.UpdateSkillDictionary[Item.SkillLevel] = Item;
                    }
                    break;            
                
                case "cardSound":           
                    // Card sounds are keyed by CardId, so each card has at most one sound row.
                    List<CardSoundItem> CardSoundDictionary = this.m_Datas.CardSoundDictionary;
                    foreach (CardSoundItem Item in CardSoundDictionary)
                    {
                        GameData.Instance.CardSoundDictionary[Item.CardId] = Item;
                    }
                    break;                
                
                case "moduleOpen":           
                    // Module rows are keyed by Level, so with a Dictionary-backed table, two
                    // modules opening at the same level leave only the last one.
                    List<ModuleOpenItem> ModuleOpenDictionary = this.m_Datas.ModuleOpenDictionary;
                    foreach (ModuleOpenItem Item in ModuleOpenDictionary)
                    {
                        GameData.Instance.ModuleOpenDictionary[Item.Level] = Item;
                    }
                    break;      
                
                case "mainMenuOpen":           
                    // Main menu rows are keyed by buttonId.
                    List<mainMenuOpenItem> MainMenuOpenDictionary = this.m_Datas.MainMenuOpenDictionary;
                    foreach (mainMenuOpenItem Item in MainMenuOpenDictionary)
                    {
                        GameData.Instance.mainMenuOpenDictionary[Item.buttonId] = Item;
                    }
                    break;                   
                
                case "bloodypalace":           
                    // Palace rows are keyed by floor.
                    List<bloodypalaceItem> BloodypalaceDictionary = this.m_Datas.BloodypalaceDictionary;
                    foreach (bloodypalaceItem Item in BloodypalaceDictionary)
                    {
                        GameData.Instance.bloodypalaceDictionary[Item.floor] = Item;
                    }
                    break;                 
                
                case "compose":           
                    List<ComposeItem> ComposeDataDictionary = this.m_Datas.ComposeDataDictionary;
                    foreach (ComposeItem Item in ComposeDataDictionary)
                    {
                        GameData.Instance.ComposeDataDictionary[Item.CompId] = Item;
                    }
                    break;   
                
                case "assistanceGroup":           
                    // Assistance groups are keyed by SlotId.
                    List<assistanceGroup> AssistanceGroupDictionary = this.m_Datas.AssistanceGroupDictionary;
                    foreach (assistanceGroup Item in AssistanceGroupDictionary)
                    {
                        GameData.Instance.assistanceGroupDictionary[Item.SlotId] = Item;
                    }
                    break;     
                
                case "drawCardData":           
                    // Draw card rows are keyed by type, so each type keeps a single row.
                    List<DrawCardItem> DrawCardDictionary = this.m_Datas.DrawCardDictionary;
                    foreach (DrawCardItem Item in DrawCardDictionary)
                    {
                        GameData.Instance.DrawCardDictionary[Item.type] = Item;
                    }
                    break;         
                
                case "activityData":           
                    List<ActivityItem> ActivityDictionary = this.m_Datas.ActivityDictionary;
                    foreach (ActivityItem Item in ActivityDictionary)
                    {
                        GameData.Instance.ActivityDictionary[Item.id] = Item;
                    }
                    break;     
                
                case "previewData":           
                    // Preview rows are keyed by num.
                    List<PreviewItem> PreviewDictionary = this.m_Datas.PreviewDictionary;
                    foreach (PreviewItem Item in PreviewDictionary)
                    {
                        GameData.Instance.PreviewDictionary[Item.num] = Item;
                    }
                    break;   
                
                case "guildstage":           
                    List<GuildStageItem> GuildStageDictionary = this.m_Datas.GuildStageDictionary;
                    foreach (GuildStageItem Item in GuildStageDictionary)
                    {
                        GameData.Instance.GuildStageDictionary[Item.StageId] = Item;
                    }
                    break;     
                
                case "guildmonster":           
                    // Guild monsters are keyed by BossId; guild stage detail rows below are keyed
                    // by FloorId.
                    List<GuildMonsterItem> GuildMonsterDictionary = this.m_Datas.GuildMonsterDictionary;
                    foreach (GuildMonsterItem Item in GuildMonsterDictionary)
                    {
                        GameData.Instance.GuildMonsterDictionary[Item.BossId] = Item;
                    }
                    break;   
                
                case "tripleData":           
                    // Triple rows are keyed by index.
                    List<TripleItem> TripleItemDictionary = this.m_Datas.TripleItemDictionary;
                    foreach (TripleItem Item in TripleItemDictionary)
                    {
                        GameData.Instance.TripleItemDictionary[Item.index] = Item;
                    }
                    break;     
                
                case "guildinspire":           
                    List<GuildInspireItem> GuildInspireDictionary = this.m_Datas.GuildInspireDictionary;
                    foreach (GuildInspireItem Item in GuildInspireDictionary)
                    {
                        GameData.Instance.GuildInspireDictionary[Item.InspireId] = Item;
                    }
                    break;   
                
                case "guildstagedetail":           
                    List<GuildStageDetailItem> GuildStageDetailDictionary = this.m_Datas.GuildStageDetailDictionary;
                    foreach (GuildStageDetailItem Item in GuildStageDetailDictionary)
                    {
                        GameData.Instance.GuildStageDetailDictionary[Item.FloorId] = Item;
                    }
                    break; 
                
                case "trainingStrengthData":
                    // The source list name ends in ItemDictionary but the target table does not;
                    // rows are keyed by id.
                    List<TrainingStrengthItem> TrainingStrengthDictionary = this.m_Datas.TrainingStrengthItemDictionary;
                    foreach (TrainingStrengthItem Item in TrainingStrengthDictionary)
                    {
                        GameData.Instance.TrainingStrengthDictionary[Item.id] = Item;
                    }
                    break;                 
                
                case "littleHelperData":
                    List<LittleHelperItem> LittleHelperDictionary = this.m_Datas.LittleHelperDictionary;
                    foreach (LittleHelperItem Item in LittleHelperDictionary)
                    {
                        GameData.Instance.LittleHelperDictionary[Item.Id] = Item;
                    }
                    break; 
                
                case "mazeEventItem":
                    // Maze events are keyed by _EventId.
                    List<MazeEventItem> MazeEventItemDictionary = this.m_Datas.MazeEventDictionary;
                    foreach (MazeEventItem Item in MazeEventItemDictionary)
                    {
                        GameData.Instance.MazeEventDictionary[Item._EventId] = Item;
                    }
                    break;  
                
                case "mazeMonsters":
                    // Maze monster rows are written to MazeMonsterDictionary, singular, keyed by
                    // id.
                    List<MazeMonsters> MazeMonstersItemDictionary = this.m_Datas.MazeMonstersDictionary;
                    foreach (MazeMonsters Item in MazeMonstersItemDictionary)
                    {
                        GameData.Instance.MazeMonsterDictionary[Item.id] = Item;
                    }
                    break; 
                
                case "mazeAnswerItem":
                    List<MazeAnswerItem> MazeAnswerItemDictionary = this.m_Datas.MazeAnswerItemDictionary;
                    foreach (MazeAnswerItem Item in MazeAnswerItemDictionary)
                    {
                        GameData.Instance.MazeAnswerDictionary[Item.id] = Item;
                    }
                    break; 
                
                case "lang":           
                    // Language rows are written to LangDictionary, keyed by id.
                    List<LangItem> LangItemDictionary = this.m_Datas.LangItemDictionary;
                    foreach (LangItem Item in LangItemDictionary)
                    {
                        GameData.Instance.LangDictionary[Item.id] = Item;
                    }
                    break;                                                    
            }
        }
        
        // Runs only after the loop has passed over every key without aborting, so it never runs on
        // a partial load.
        MapStageConfig.Load();
    }
    
    /// <summary>
    /// Only sets the flag. Work stops at the next check, before the next table or after the current
    /// card row, not at the moment this is called.
    /// </summary>
    public void AbortThreadedWork()
    {
        this.m_IsAborted = true;
    }

    static Dictionary<string, int> mg;

    /// <summary>
    /// Ascending comparer for the EventTime sorts, returning 1, -1 or 0. A NaN compares equal to
    /// every value, since both tests are false for it.
    /// </summary>
    private static int CompareEventTimes(float Params1, float Params2)
    {
        if (Params1 > Params2)
        {
            return 1;
        }
        if (Params1 < Params2)
        {
            return -1;
        }
        return 0;
    }
    
    /// <summary>
    /// Orders bullets by ascending BulletShowTime with the same 1, -1, 0 rule. For example, show
    /// times 0.3, 0.1 and 0.2 sort to 0.1, 0.2, 0.3.
    /// </summary>
    private static int CompareBulletShowTimes(BulletEditorConfigItem Params1, BulletEditorConfigItem Params2)
    {
        if (Params1.BulletShowTime > Params2.BulletShowTime)
        {
            return 1;
        }
        if (Params1.BulletShowTime < Params2.BulletShowTime)
        {
            return -1;
        }
        return 0;
    }
}
