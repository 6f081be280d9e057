/*
 * Maps EGUIWindow ids to readable screen names, translated through S._ at each lookup;
 * GetGuiNameById never returns null.
 */
using System.Collections.Generic;

/// <summary>
/// Readable screen names, passed on as the "from" of purchases and gift windows.
/// </summary>
public static class GUIDef
{
    private static Dictionary<int, string> names = new Dictionary<int, string>()
    {
        { (int)EGUIWindow.EWdt_MainGUI, "主界面" },
        { (int)EGUIWindow.StoreGUI, "商城界面" },
        { (int)EGUIWindow.ChooseFubenGUI, "选择关卡界面" },
        { (int)EGUIWindow.FashionGUI, "时装界面" },
        { (int)EGUIWindow.SkillGUI, "技能界面" },
        { (int)EGUIWindow.PetGUI, "宠物界面" },
        { (int)EGUIWindow.LGiftGUI, "限时抢购界面" },
        { (int)EGUIWindow.PauseGUI, "暂停界面" },
        { (int)EGUIWindow.FightGUI, "战斗界面" },
        { (int)EGUIWindow.CompleteFubenGUI, "结算界面" },
        { (int)EGUIWindow.AwardGUI, "奖励界面" },
        { (int)EGUIWindow.DigGUI, "挖宝界面" },
    };

    public static string GetGuiNameById(int id)
    {
        string strName;
        if (names.TryGetValue(id, out strName))
        {
            return S._(strName);
        }
        // An id with no entry still gets a name: the translated generic word with the number
        // appended, so id 42 gives that word followed by "42".
        return S._("界面") + id;
    }
}
