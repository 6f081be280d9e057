/*
 * Init builds the window data from the "PlayerAttrGUI" resource layout, placed at its offset and
 * hidden until Open, and works out the experience text and bar once. Draw renders only while
 * shown, inside a group at the window's origin. The close button goes through GUIEvent, which acts
 * only when the window has focus, input is enabled and the guide manager allows UI events; it
 * plays the click sound for ids below 101, then asks the GUI manager to close the window. Close
 * frees the layout resource and drops the window data, so Draw does nothing afterwards.
 */
using UnityEngine;

/// <summary>
/// 角色属性界面: the player's level, experience, power score and main stats.
/// </summary>
public class PlayerAttrGUI : IGUI
{
    private const int EVENT_CLOSE = 0;

    private GUIResource guiRes;
    private GuiData gdata;
    private string strExp;
    private Rect expRect;

    public void Init()
    {
        gdata = new GuiData();
        gdata.isShow = false;
        gdata.id = (int)GUIType.PlayerAttr;
        guiRes = new GUIResource("PlayerAttrGUI");
        gdata.width = guiRes.width;
        gdata.height = guiRes.height;
        gdata.x = guiRes.ox;
        gdata.y = guiRes.oy;
        ResetExpShow();
    }

    /// <summary>
    /// Rebuilds the experience text and bar; at the top level they show full.
    /// </summary>
    public void ResetExpShow()
    {
        Player p = PlayerManager.player;
        // expRect starts as a copy of the bar's layout rect, since Rect is a struct, so shrinking
        // its width leaves guiRes.rects[7] intact for the next rebuild.
        expRect = guiRes.rects[7];
        if (p.UpdateExperience <= 0)
        {
            strExp = S._("已满级");
            return;
        }
        strExp = string.Format("{0}/{1}", p.CurExperience, p.UpdateExperience);
        // The multiplication comes before the division so the ratio is not cut to zero by integer
        // division: a 200-wide bar at 30 of 120 experience becomes 200 * 30 / 120 = 50 wide.
        expRect.width = guiRes.rects[7].width * p.CurExperience / p.UpdateExperience;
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
        Player p = PlayerManager.player;
        GUI.DrawTexture(guiRes.rects[2], guiRes.images[2]);
        GUI.Label(guiRes.rects[3], p.strName, CommonText.str24middleStyles[0]);
        GUI.Label(guiRes.rects[4], string.Format("Lv.{0}", p.Level), CommonText.str20leftStyles[0]);
        if (GUI.Button(guiRes.rects[5], S._("关闭"), CommonStyle.orangeSquareBtnStyle))
        {
            GUIEvent(EVENT_CLOSE);
        }
        GUI.DrawTexture(expRect, guiRes.images[7]);
        GUI.Label(guiRes.rects[6], strExp, CommonText.str18middleStyles[0]);
        GUI.Label(guiRes.rects[10], string.Format(S._("战斗力:{0} 生命:{1} 攻击:{2} 防御:{3}"),
            PlayerManager.TotalScore, p.MaxHP, p.Attack, p.Defense), CommonText.str20leftStyles[0]);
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
        if (eventType == EVENT_CLOSE)
        {
            Control.guiManager.CloseGUI(gdata.id);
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
