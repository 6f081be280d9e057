/// <summary>
/// Window ids, one id space with GUIID, GUIType and the literal ids of the screens (6, 50, 53,
/// 56, 59, 78). The EWdt_/Open_ members below the screens are MainGUI's marker keys.
/// </summary>
public enum EGUIWindow
{
    EWdt_MainGUI = 2,
    StoreGUI = 3,
    StoryGUI = 4,
    TipInfo = 5,
    WaitForReqGUI = 6,
    EWdt_OneDigAwardGUI = 7,
    TenDigAwardGUI = 8,
    ChooseFubenGUI = 10,
    FashionGUI = 11,
    SkillGUI = 12,
    PetGUI = 13,
    LGiftGUI = 14,
    PauseGUI = 15,
    ActivityMainGUI = 16,
    PropsInfoGUI = 17,
    ShowInfoGUI = 18,
    PlayerAttrGUI = 19,
    PlayerRelieveGUI = 20,
    ClickBoxGUI = 21,
    GetPropsTipsGUI = 22,
    FightGUI = 50,
    CompleteFubenGUI = 53,
    AwardGUI = 56,
    DigGUI = 59,
    DigPresentGUI = 78,

    // Marker keys (MainGUI.ModifySystemState): pet, skill, weapon, cloth, head and the award
    // button (the award screen's id); the other four nothing flags.
    EWdt_AwardGUI = 60,
    EWdt_StoreGUI_Renewal = 61,
    EWdt_SkillGUI = 62,
    Open_HorseGui = 63,
    EWdt_TaskGUI_Renewal = 64,
    EWdt_RoleGUI_Renewal = 65,
    Open_LevelGifGui = 66,
    EWdt_ActivityGUI = AwardGUI,
    EWdt_BackpackGUI_Renewal = 68,
    EWdt_FriendGUI_Renewal = 69,
}
