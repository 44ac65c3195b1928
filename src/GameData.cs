/*
 * Holds every game table as a dictionary field on one instance, created the first time Instance is
 * read. SkillDictionary and SkillEditorDictionary are typed and keyed by int, and every other
 * table is a LuaDictionary. GameApp starts ExcelParseWorker on a worker thread and sets
 * IsDataLoaded only after that work finishes, so code that waits for the flag reads the tables
 * after the parse. The static wndlayout helpers look up WndLayoutDictionary by window name.
 */
using System.Collections.Generic;

/// <summary>
/// The loaded tables, one dictionary per table keyed as ExcelParseWorker keys it. Tables read from
/// C# without a cast are typed; the others are LuaDictionary, readable from the Lua scripts.
/// </summary>
public class GameData
{
    private static GameData m_Instance;

    public static GameData Instance
    {
        get
        {
            // The static helpers below also go through Instance, so calling any of them creates
            // the object if it does not exist yet.
            if (m_Instance == null) m_Instance = new GameData();
            return m_Instance;
        }
    }

    /// <summary>
    /// CardSkillInfo.Clone indexes this by SkillId to get ExcuteId; as a Dictionary indexer, a
    /// missing id throws KeyNotFoundException there.
    /// </summary>
    public Dictionary<int, SkillInfoItem> SkillDictionary = new Dictionary<int, SkillInfoItem>();
    /// <summary>
    /// Each table starts as an empty object here, so a read before loading finds no rows instead of
    /// a null field.
    /// </summary>
    public LuaDictionary BuffDictionary = new LuaDictionary();
    public LuaDictionary CardInfoDictionary = new LuaDictionary();
    public LuaDictionary TeamUpdateExpDictionary = new LuaDictionary();
    public LuaDictionary CardUpdateExpDictionary = new LuaDictionary();
    public LuaDictionary ConsumeItemDictionary = new LuaDictionary();
    public LuaDictionary EquipDictionary = new LuaDictionary();
    public LuaDictionary ToolItemDictionary = new LuaDictionary();
    public LuaDictionary StoneItemDictionary = new LuaDictionary();
    public LuaDictionary RewardMissionDictionary = new LuaDictionary();
    public LuaDictionary HunterExploreDstDictionary = new LuaDictionary();
    public LuaDictionary HunterExploreSpecialtyDictionary = new LuaDictionary();
    public LuaDictionary SpecialtyDictionary = new LuaDictionary();
    public LuaDictionary HunterExploreFettersDictionary = new LuaDictionary();
    public LuaDictionary UIGuideDictionary = new LuaDictionary();
    public LuaDictionary UIGroupGuideDictionary = new LuaDictionary();
    public LuaDictionary TargetSelectorDictionary = new LuaDictionary();
    public LuaDictionary VipDiamond = new LuaDictionary();
    public LuaDictionary WorldBossSkillsDictionary = new LuaDictionary();
    public LuaDictionary HunterMapItemDictionary = new LuaDictionary();
    public LuaDictionary MindRankItemDictionary = new LuaDictionary();
    public LuaDictionary GuildBuildDictionary = new LuaDictionary();
    public LuaDictionary GuildBuildLvDictionary = new LuaDictionary();
    public LuaDictionary RobResourceDictionary = new LuaDictionary();
    public LuaDictionary MainMenuAdventureTimeDictionary = new LuaDictionary();
    public LuaDictionary FetterShowDictionary = new LuaDictionary();
    public LuaDictionary EquimentDataDictionary = new LuaDictionary();
    public LuaDictionary SystemSettingPictureDictionary = new LuaDictionary();
    public LuaDictionary PrivilegeDictionary = new LuaDictionary();
    public LuaDictionary MapStageDictionary = new LuaDictionary();
    public LuaDictionary ShopItemDictionary = new LuaDictionary();
    /// <summary>
    /// Typed like SkillDictionary and keyed by int, so C# reads it without a cast.
    /// </summary>
    public Dictionary<int, SkillEditorProtocol> SkillEditorDictionary = new Dictionary<int, SkillEditorProtocol>();
    /// <summary>
    /// Keyed by window name; the two lookups below read its rows as WndLayoutItem.
    /// </summary>
    public LuaDictionary WndLayoutDictionary = new LuaDictionary();
    public LuaDictionary SpineDataDictionary = new LuaDictionary();
    public LuaDictionary DialogueExDictionary = new LuaDictionary();
    public LuaDictionary ChapterDictionary = new LuaDictionary();
    public LuaDictionary MapOwnItemDictionary = new LuaDictionary();
    public LuaDictionary StageDictionary = new LuaDictionary();
    public LuaDictionary TextLibDictionary = new LuaDictionary();
    public LuaDictionary AvatarTipsDictionary = new LuaDictionary();
    public LuaDictionary LoadingTipsDictionary = new LuaDictionary();
    public LuaDictionary LineupDictionary = new LuaDictionary();
    public LuaDictionary CardBornDictionary = new LuaDictionary();
    public LuaDictionary DialogueDictionary = new LuaDictionary();
    public LuaDictionary StepDictionary = new LuaDictionary();
    public LuaDictionary StepGroupDictionary = new LuaDictionary();
    public LuaDictionary EquipComposeDictionary = new LuaDictionary();
    public LuaDictionary UpdateStarDictionary = new LuaDictionary();
    public LuaDictionary UpdateQualityDictionary = new LuaDictionary();
    public LuaDictionary UpdateSkillDictionary = new LuaDictionary();
    public LuaDictionary CardSoundDictionary = new LuaDictionary();
    public LuaDictionary ModuleOpenDictionary = new LuaDictionary();
    public LuaDictionary mainMenuOpenDictionary = new LuaDictionary();
    public LuaDictionary bloodypalaceDictionary = new LuaDictionary();
    public LuaDictionary ComposeDataDictionary = new LuaDictionary();
    public LuaDictionary assistanceGroupDictionary = new LuaDictionary();
    public LuaDictionary DrawCardDictionary = new LuaDictionary();
    public LuaDictionary ActivityDictionary = new LuaDictionary();
    public LuaDictionary PreviewDictionary = new LuaDictionary();
    public LuaDictionary GuildStageDictionary = new LuaDictionary();
    public LuaDictionary GuildMonsterDictionary = new LuaDictionary();
    public LuaDictionary TripleItemDictionary = new LuaDictionary();
    public LuaDictionary GuildInspireDictionary = new LuaDictionary();
    public LuaDictionary GuildStageDetailDictionary = new LuaDictionary();
    public LuaDictionary TrainingStrengthDictionary = new LuaDictionary();
    public LuaDictionary LittleHelperDictionary = new LuaDictionary();
    public LuaDictionary MazeEventDictionary = new LuaDictionary();
    public LuaDictionary MazeMonsterDictionary = new LuaDictionary();
    public LuaDictionary MazeAnswerDictionary = new LuaDictionary();
    public LuaDictionary LangDictionary = new LuaDictionary();

    /// <summary>
    /// Layout id of a window in the wndlayout table, -1 when the window is not listed.
    /// </summary>
    public static int getLayoutIdWndLayout(string windowName)
    {
        // The as cast turns a null row, or a row that is not a WndLayoutItem, into null, which
        // gives -1.
        WndLayoutItem item = Instance.WndLayoutDictionary[windowName] as WndLayoutItem;
        return item == null ? -1 : item.LayoutId;
    }

    /// <summary>
    /// Whether the window closes the others of its layout; false when not listed.
    /// </summary>
    public static bool isMutexWndLayout(string windowName)
    {
        // Same lookup as getLayoutIdWndLayout; a null or mistyped row counts as not mutex.
        WndLayoutItem item = Instance.WndLayoutDictionary[windowName] as WndLayoutItem;
        return item != null && item.IsMutex;
    }

    /// <summary>
    /// Counts all rows whatever their type, including rows the two lookups above treat as not
    /// listed.
    /// </summary>
    public static int getWndLayoutCount()
    {
        return Instance.WndLayoutDictionary.Count;
    }
}
