/*
 * Shows the fashions of one slot kind, up to four rows, under the player's level, score, HP,
 * attack and defense. Init loads the layout and the list and must run before Open and Draw, which
 * read both. Close frees the layout and drops the window data, so Draw stops. A click records the
 * row and goes through GUIEvent, which checks focus, input and guide state before it closes the
 * window or asks FashionManagr to put the fashion on.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 时装界面: the fashions of one kind with their attributes, and the player's stats and score;
/// an owned fashion is put on in place of the one worn.
/// </summary>
public class FashionGUI : IGUI
{
    private const int EVENT_CLOSE = 0;
    private const int EVENT_PUT_ON = 1;
    private const int MAX_ROW = 4;

    private GUIResource guiRes;
    private GuiData gdata;
    private EFashionType eType;
    private List<Fashion> fashions;
    /// <summary>
    /// Row of the last "put on" click; GUIEvent reads it to pick the fashion.
    /// </summary>
    private int iClickIndex;

    /// <summary>
    /// The flag is not used by this screen.
    /// </summary>
    public FashionGUI(EFashionType type, bool flag)
    {
        eType = type;
    }

    public void Init()
    {
        gdata = new GuiData();
        // Hidden until Open, so nothing is drawn between Init and Open.
        gdata.isShow = false;
        gdata.id = (int)EGUIWindow.FashionGUI;
        guiRes = new GUIResource("FashionGUI");
        gdata.width = guiRes.width;
        gdata.height = guiRes.height;
        gdata.x = guiRes.ox;
        gdata.y = guiRes.oy;
        // The list is taken once here, but each draw reads the current isOwned and isWorn of its
        // fashions.
        fashions = FashionManagr.GetFashions(eType);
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
            // The group makes the layout's rects relative to the window's origin at ox, oy.
            GUI.BeginGroup(new Rect(gdata.x, gdata.y, gdata.width, gdata.height));
            Window(gdata.id);
            GUI.EndGroup();
        }
    }

    private void Window(int windowID)
    {
        GUI.DrawTexture(guiRes.rects[2], guiRes.images[2]);
        GUI.Label(guiRes.rects[3], GetTitle(eType), CommonText.str24middleStyles[0]);
        Player p = PlayerManager.player;
        GUI.Label(guiRes.rects[4], string.Format(S._("Lv.{0} 战斗力:{1} 生命:{2} 攻击:{3} 防御:{4}"),
            p.Level, PlayerManager.TotalScore, p.MaxHP, p.Attack, p.Defense), CommonText.str20leftStyles[0]);
        if (GUI.Button(guiRes.rects[5], S._("关闭"), CommonStyle.orangeSquareBtnStyle))
        {
            GUIEvent(EVENT_CLOSE);
        }

        // Row i uses rects 10+i for the icon, 20+i for the name, 30+i for the attributes and 40+i
        // for the status; the MAX_ROW cap keeps i within 0 to 3, so fashions past the fourth are
        // not shown.
        for (int i = 0; i < fashions.Count && i < MAX_ROW; i++)
        {
            Fashion f = fashions[i];
            if (f.texIcon != null)
            {
                GUI.DrawTexture(guiRes.rects[10 + i], f.texIcon);
            }
            GUI.Label(guiRes.rects[20 + i], f.strName, CommonText.str20leftStyles[0]);
            GUI.Label(guiRes.rects[30 + i], f.GetAttrText(), CommonText.str18middleStyles[0]);
            // Worn wins over owned: only an owned fashion that is not worn gets the button.
            if (f.isWorn)
            {
                GUI.Label(guiRes.rects[40 + i], S._("已穿戴"), CommonText.str18middleStyles[0]);
            }
            else if (!f.isOwned)
            {
                GUI.Label(guiRes.rects[40 + i], S._("未获得"), CommonText.str18middleStyles[0]);
            }
            else if (GUI.Button(guiRes.rects[40 + i], S._("穿上"), CommonStyle.greenSquareBtnStyle))
            {
                iClickIndex = i;
                GUIEvent(EVENT_PUT_ON);
            }
        }
    }

    private static string GetTitle(EFashionType type)
    {
        switch (type)
        {
            case EFashionType.EHead:
                return S._("时装·头饰");
            case EFashionType.ECloth:
                return S._("时装·衣服");
        }
        // Any kind but head and cloth, weapon included, falls through to the weapon title.
        return S._("时装·武器");
    }

    public void GUIEvent(int eventType)
    {
        if (!gdata.isFocus || !Control.inputManager.GetState())
            return;
        if (!Control.myGuideManager.CanTriggerUiEvent())
            return;
        // Both events here are below 101, so each plays the click sound.
        if (eventType < 101)
        {
            Control.audioManager.PlaySound("ui/anjian", 0f, 0f);
        }
        switch (eventType)
        {
            case EVENT_CLOSE:
                Control.guiManager.CloseGUI(gdata.id);
                break;
            case EVENT_PUT_ON:
                FashionManagr.PutOnFashion(fashions[iClickIndex].iId);
                break;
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
