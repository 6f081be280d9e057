/*
 * Lists the player's visible quick skills with level, status and an action button, and handles
 * close, upgrade and unlock clicks. Window draws one row per shown skill, stores the clicked
 * skill's array index in iClickIndex, and passes an event id to GUIEvent, which acts only with
 * focus, input on and the guide's consent. Upgrade charges coins and rolls the chance. Unlocking
 * hands the skill id to the player manager, and CheckAllNeed then refreshes the skill button's
 * flag on the main screen. Init must run before Open and Draw.
 */
using UnityEngine;

/// <summary>
/// 技能界面: the quick skills with their levels; an unlocked one is upgraded for the coins
/// SkillManager.GetStrenNeedAndPro asks, a locked one is unlocked once the player's level allows.
/// </summary>
public class SkillGUI : IGUI
{
    private const int EVENT_CLOSE = 0;
    private const int EVENT_UPGRADE = 1;
    private const int EVENT_UNLOCK = 2;

    private GUIResource guiRes;
    private GuiData gdata;
    /// <summary>
    /// Index into CurrQuickSkillItems, not the drawn row; Window sets it just before calling
    /// GUIEvent.
    /// </summary>
    private int iClickIndex;
    /// <summary>
    /// Shared by every Upgrade roll.
    /// </summary>
    private static System.Random random = new System.Random();

    public void Init()
    {
        gdata = new GuiData();
        gdata.isShow = false;
        gdata.id = (int)EGUIWindow.SkillGUI;
        guiRes = new GUIResource("SkillGUI");
        gdata.width = guiRes.width;
        gdata.height = guiRes.height;
        gdata.x = guiRes.ox;
        gdata.y = guiRes.oy;
        gdata.isDrawEconomic = true;
    }

    public void Open()
    {
        gdata.isShow = true;
    }

    public void Close()
    {
        if (guiRes != null)
        {
            guiRes.Free();
            guiRes = null;
        }
        gdata = null;
    }

    public void Action()
    {
    }

    public void Draw()
    {
        if (gdata != null && gdata.isShow)
        {
            GUI.BeginGroup(new Rect(gdata.x, gdata.y, gdata.width, gdata.height));
            Window(gdata.id);
            GUI.EndGroup();
        }
    }

    private void Window(int windowID)
    {
        GUI.DrawTexture(guiRes.rects[2], guiRes.images[2]);
        GUI.Label(guiRes.rects[3], S._("技能"), CommonText.str24middleStyles[0]);
        GUI.Label(guiRes.rects[4], string.Format(S._("金币:{0}"), PlayerManager.currRecord.Coins), CommonText.str20leftStyles[0]);
        if (GUI.Button(guiRes.rects[5], S._("关闭"), CommonStyle.orangeSquareBtnStyle))
        {
            GUIEvent(EVENT_CLOSE);
        }

        SkillItem[] items = PlayerManager.CurrQuickSkillItems;
        // row counts only drawn skills, so hidden slots leave no gap: with iState values {1, -1,
        // 0} the items at index 0 and 2 take rows 0 and 1. Row r uses rects 10+r, 20+r, 30+r and
        // 40+r for icon, name, status and button.
        int row = 0;
        for (int i = 0; i < items.Length; i++)
        {
            SkillItem item = items[i];
            if (item == null || item.iState < 0)
                continue;
            if (item.texPicture != null)
            {
                // A locked skill (iState 0) shows its gray icon.
                GUI.DrawTexture(guiRes.rects[10 + row], item.iState > 0 ? item.texPicture : item.grayTexPicture);
            }
            GUI.Label(guiRes.rects[20 + row], string.Format("{0} Lv.{1}", item.strName, item.iCurrLevel), CommonText.str20leftStyles[0]);
            if (item.iState == 0)
            {
                GUI.Label(guiRes.rects[30 + row], item.strGet, CommonText.str18middleStyles[0]);
                // Below the unlock level the button is not drawn at all, so no unlock event can
                // fire.
                if (PlayerManager.player.Level >= item.iUnlockLevel
                    && GUI.Button(guiRes.rects[40 + row], S._("解锁"), CommonStyle.greenSquareBtnStyle))
                {
                    iClickIndex = i;
                    GUIEvent(EVENT_UNLOCK);
                }
            }
            else if (item.iStrenNeed < 0)
            {
                // iStrenNeed of -1 marks the top level, so no upgrade button is drawn.
                GUI.Label(guiRes.rects[30 + row], S._("已满级"), CommonText.str18middleStyles[0]);
            }
            else
            {
                GUI.Label(guiRes.rects[30 + row], string.Format(S._("{0}金币 成功率{1}%"), item.iStrenNeed, item.iStrenPro), CommonText.str18middleStyles[0]);
                if (GUI.Button(guiRes.rects[40 + row], S._("升级"), CommonStyle.orangeSquareBtnStyle))
                {
                    iClickIndex = i;
                    GUIEvent(EVENT_UPGRADE);
                }
            }
            row++;
        }
    }

    public void GUIEvent(int eventType)
    {
        if (!gdata.isFocus || !Control.inputManager.GetState())
            return;
        if (!Control.myGuideManager.CanTriggerUiEvent())
            return;
        if (eventType < 101)
        {
            Control.audioManager.PlaySound("ui/anjian", 0f, 0f);
        }
        switch (eventType)
        {
            case EVENT_CLOSE:
                Control.guiManager.CloseGUI(gdata.id);
                break;
            case EVENT_UPGRADE:
                Upgrade(iClickIndex);
                break;
            case EVENT_UNLOCK:
                Control.playerManager.HandleGetSkill(PlayerManager.CurrQuickSkillItems[iClickIndex].iBaseSkillID);
                // Unlocking changes which skills can be upgraded, so the main screen flag is
                // recomputed.
                CheckAllNeed();
                break;
        }
    }

    /// <summary>
    /// Pays the coins, then the level goes up with the skill's chance; the coins are spent either
    /// way.
    /// </summary>
    public static bool Upgrade(int index)
    {
        SkillItem item = PlayerManager.CurrQuickSkillItems[index];
        Record record = PlayerManager.currRecord;
        // Locked or maxed skills return false without charging anything.
        if (item.iState <= 0 || item.iStrenNeed < 0)
            return false;
        if (record.Coins < item.iStrenNeed)
        {
            Control.guiManager.OpenGUI(new TipsInfoGUI(2f, S._("金币不足"), false, null));
            return false;
        }
        // Coins are taken before the roll, so a failed attempt still costs them.
        record.Coins -= item.iStrenNeed;
        record.iUsedCoins += item.iStrenNeed;
        // random.Next(100) yields 0 to 99, so an iStrenPro of 70 succeeds on 70 of 100 values; 100
        // or more always succeeds, 0 or less never.
        bool success = random.Next(100) < item.iStrenPro;
        if (success)
        {
            item.iCurrLevel++;
            // Recomputes the next cost from the new level: with base 100 and step 50, reaching
            // level 3 costs 100 + 50 × 2 = 200, or -1 once the level reaches iMaxLevel.
            Control.skillManager.GetStrenNeedAndPro(ref PlayerManager.CurrQuickSkillItems[index], true);
        }
        Control.guiManager.OpenGUI(new TipsInfoGUI(2f, success ? S._("升级成功") : S._("升级失败"), false, null));
        Control.guiManager.PropModify();
        return success;
    }

    /// <summary>
    /// Rule: the skill button is flagged while an unlocked skill below its top level costs no
    /// more coins than the player has.
    /// </summary>
    public static void CheckAllNeed()
    {
        bool flag = false;
        SkillItem[] items = PlayerManager.CurrQuickSkillItems;
        // Without skills or a record the flag stays false.
        if (items != null && PlayerManager.currRecord != null)
        {
            foreach (SkillItem item in items)
            {
                if (item != null && item.iState > 0 && item.iStrenNeed >= 0 && item.iStrenNeed <= PlayerManager.currRecord.Coins)
                {
                    flag = true;
                    break;
                }
            }
        }
        // The flag is set whether true or false, so it also clears when no skill is affordable.
        MainGUI.ModifySystemState((int)EGUIWindow.EWdt_SkillGUI, flag);
    }

    public void SetFoucs(bool ok)
    {
        gdata.isFocus = ok;
    }

    public int CurrentClickButton()
    {
        return 0;
    }

    public void DrawHintBox(Rect targetposition, bool showme, HintType type)
    {
    }

    public GuiData GetGUIData()
    {
        return gdata;
    }

    public void SetGUIResourceList()
    {
    }
}
