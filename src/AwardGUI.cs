/*
 * Shows three tabs and the current tab's rows. The static AwardState array lights a marker on each
 * tab that has something to claim. Events travel as single ints: 0 closes the window, 1 to 3 pick
 * a tab, and 10 plus a row index claims that row. GUIEvent decodes them after the focus, input and
 * guide checks. Each row is laid out from one set of template rects shifted down by the row index.
 * Init loads the icons of all three reward lists, and Close hands the same calls true.
 */
using UnityEngine;

/// <summary>
/// 奖励界面：登录奖励、每日任务、成就三页，可领取的一项带领取按钮
/// </summary>
public class AwardGUI : IGUI
{
    private const int EVENT_CLOSE = 0;
    // 1..3 选页
    private const int EVENT_TAB = 1;
    // 10 + 行号：领取那一行
    private const int EVENT_GET = 10;

    /// <summary>
    /// 三页是否有可领取的奖励：[0] 登录 [1] 每日任务 [2] 成就
    /// </summary>
    public static bool[] AwardState = new bool[3];

    /// <summary>
    /// The array index is the tab index. The texts go through S._ when drawn.
    /// </summary>
    private static readonly string[] strTabs = { "登录奖励", "每日任务", "成就" };

    private GUIResource guiRes = null;
    private GuiData gdata = null;
    /// <summary>
    /// Kept in 0..2 by the tab events, and chooses both the rows drawn and the list GetAward claims
    /// from.
    /// </summary>
    private int iCurrTab = 0;

    public AwardGUI()
    {
    }

    public void Init()
    {
        gdata = new GuiData();
        gdata.isShow = false;
        gdata.id = (int)EGUIWindow.AwardGUI;
        guiRes = new GUIResource("AwardGUI");
        gdata.width = guiRes.width;
        gdata.height = guiRes.height;
        gdata.x = guiRes.ox;
        gdata.y = guiRes.oy;

        // Loaded here so that rows can draw their icons from the first frame.
        RewardManager.LoadLoginAwardIcon();
        RewardManager.LoadDayMissonIcon();
        RewardManager.LoadAchieveMissonIcon();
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

        RewardManager.LoadLoginAwardIcon(true);
        RewardManager.LoadDayMissonIcon(true);
        RewardManager.LoadAchieveMissonIcon(true);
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

        for (int i = 0; i < strTabs.Length; i++)
        {
            if (GUI.Button(guiRes.rects[3 + i], S._(strTabs[i]), i == iCurrTab ? CommonStyle.orangeSquareBtnStyle : CommonStyle.greenSquareBtnStyle))
            {
                // EVENT_TAB + i gives events 1, 2 and 3 for the three tabs.
                GUIEvent(EVENT_TAB + i);
            }
            // The marker shows which tabs hold something to claim.
            if (AwardState[i])
            {
                // Marker rects 6 to 8 line up with tabs 0 to 2, and all of them use images[6].
                GUI.DrawTexture(guiRes.rects[6 + i], guiRes.images[6]);
            }
        }

        switch (iCurrTab)
        {
            case 0:
                DrawLogin();
                break;
            case 1:
                DrawDayMission();
                break;
            case 2:
                DrawAchievement();
                break;
        }

        if (GUI.Button(guiRes.rects[87], string.Empty, CommonStyle.closeBtnStyle))
        {
            GUIEvent(EVENT_CLOSE);
        }
    }

    /// <summary>
    /// Rect index of the first row, moved down to row i.
    /// </summary>
    private Rect RowRect(int index, int i)
    {
        // Rect is a struct, so moving this copy leaves guiRes.rects unchanged. For example, if
        // rects[10] is 60 high, row 2 lies 120 below the template.
        Rect r = guiRes.rects[index];
        r.y += i * guiRes.rects[10].height;
        return r;
    }

    private void DrawRow(int i, string strName, string strDes, string strAward, Texture2D icon, byte quality)
    {
        // Rects 10 to 15 form the row template: background, name, description, award, claim cell
        // and icon.
        GUI.DrawTexture(RowRect(10, i), guiRes.images[10]);
        if (icon != null)
        {
            // The quality byte picks the coloured square drawn under the icon, and the name style.
            GUI.DrawTexture(RowRect(15, i), CommonTexture2.PropsColorBGSquare[quality]);
            GUI.DrawTexture(RowRect(15, i), icon);
        }
        GUI.Label(RowRect(11, i), strName, CommonText.str18middleStyles[quality]);
        GUI.Label(RowRect(12, i), strDes, CommonText.str16leftStyles[16]);
        GUI.Label(RowRect(13, i), strAward, CommonText.str16leftStyles[11]);
    }

    /// <summary>
    /// A claim button for state 0, else the state's text.
    /// </summary>
    private void DrawGet(int i, int state, string strDone, string strProgress)
    {
        // State -1 means in progress, 0 claimable and 1 done. This is the scheme the missions
        // keep, and DrawLogin builds the same scheme.
        if (state == 0)
        {
            if (GUI.Button(RowRect(14, i), S._("领取"), CommonStyle.orangeSquareBtnStyle))
            {
                // Row 3 raises event 13, which GetAward receives as row 3.
                GUIEvent(EVENT_GET + i);
            }
        }
        else
        {
            GUI.Label(RowRect(14, i), state == 1 ? strDone : strProgress, CommonText.str16middleStyles[16]);
        }
    }

    private static string ShowText(RewardInfo reward)
    {
        string str = string.Empty;
        if (reward != null)
        {
            for (int i = 0; i < reward.awardShows.Count; i++)
            {
                // Award names are joined with two spaces, and an empty string is used when there
                // is no reward.
                str += (i > 0 ? "  " : string.Empty) + reward.awardShows[i].strName;
            }
        }
        return str;
    }

    private static Texture2D ShowIcon(RewardInfo reward)
    {
        // Only the first icon is shown.
        return reward != null && reward.icons != null && reward.icons.Length > 0 ? reward.icons[0] : null;
    }

    private void DrawLogin()
    {
        for (int i = 0; i < RewardManager.loginReward.Count; i++)
        {
            LoginReward reward = RewardManager.loginReward[i];
            string str = string.Empty;
            for (int j = 0; j < reward.goods.Length; j++)
            {
                // For example, two goods give "A x2  B x1".
                str += string.Format("{0}{1} x{2}", j > 0 ? "  " : string.Empty, reward.goods[j].strName, reward.goods[j].NeedCount);
            }
            Goods first = reward.goods.Length > 0 ? reward.goods[0] : null;
            DrawRow(i, string.Format(S._("第{0}天"), reward.iDay), string.Empty, str, first != null ? first.icon : null, first != null ? first.bQuality : (byte)0);

            int state = -1;
            // A day already claimed shows as done, and the current login day is claimable. Any
            // other day shows the progress text.
            if (RewardManager.IsGetDayLoginAward(reward.iDay))
            {
                state = 1;
            }
            else if (reward.iDay == RewardManager.iCurrLoginDay)
            {
                state = 0;
            }
            DrawGet(i, state, S._("已领取"), S._("未领取"));
        }
    }

    private void DrawDayMission()
    {
        for (int i = 0; i < RewardManager.allDayMission.Count; i++)
        {
            DayMission mission = RewardManager.allDayMission[i];
            DrawRow(i, mission.strName, mission.strDes, ShowText(mission.currReward), ShowIcon(mission.currReward), mission.bQuality);
            DrawGet(i, mission.State, S._("已领取"), string.Format("{0}/{1}", mission.Value, mission.iNeed));
        }
    }

    private void DrawAchievement()
    {
        for (int i = 0; i < RewardManager.allAchieveMission.Count; i++)
        {
            AchievementMission mission = RewardManager.allAchieveMission[i];
            // strInfo is a format string that gets the current target as {0}.
            DrawRow(i, mission.strName, string.Format(mission.strInfo, mission.iNeed), ShowText(mission.currReward), ShowIcon(mission.currReward), mission.bQuality);
            DrawGet(i, mission.State, S._("已完成"), string.Format("{0}/{1}", mission.Value, mission.iNeed));
        }
    }

    public void GUIEvent(int eventType)
    {
        if (!gdata.isFocus || !Control.inputManager.GetState())
        {
            return;
        }

        if (!Control.myGuideManager.CanTriggerUiEvent())
        {
            return;
        }

        if (eventType < 101)
        {
            Control.audioManager.PlaySound("ui/anjian", 0, 0);
        }

        if (eventType == EVENT_CLOSE)
        {
            Control.guiManager.CloseGUI(gdata.id);
        }
        else if (eventType < EVENT_GET)
        {
            // Tab events map to tab indexes, so event 2 selects tab 1.
            iCurrTab = eventType - EVENT_TAB;
        }
        else
        {
            GetAward(eventType - EVENT_GET);
        }
    }

    /// <summary>
    /// Claims row i of the current tab.
    /// </summary>
    private void GetAward(int i)
    {
        if (iCurrTab == 0)
        {
            LoginReward reward = RewardManager.loginReward[i];
            // Only the current day can be claimed, and only once, because of hadGetCurrLoginAward.
            if (reward.iDay != RewardManager.iCurrLoginDay || RewardManager.hadGetCurrLoginAward)
            {
                return;
            }
            reward.HandleGetGoods();
            RewardManager.hadGetCurrLoginAward = true;
            RewardManager.CheckAllAwardState();
        }
        else if (iCurrTab == 1)
        {
            RewardManager.allDayMission[i].HandleGetAward();
        }
        else
        {
            // The step's reward changes, so its icons are swapped too.
            AchievementMission mission = RewardManager.allAchieveMission[i];
            // The order matters. The old step's icons are freed while currReward still points at
            // them; after the claim moves to the next step, the new reward's icons are loaded.
            mission.FreeIcon();
            mission.HandleGetAward();
            mission.LoadIcon();
        }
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
