/// <summary>
/// Window ids under their other names; the values are EGUIWindow's.
/// </summary>
public enum GUIID
{
    STORY_GUI = EGUIWindow.StoryGUI,
    TIPS_INFO_GUI = EGUIWindow.TipInfo,
    TENDIG_AWARD_GUI = EGUIWindow.TenDigAwardGUI,
}
