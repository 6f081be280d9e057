/*
 * The constructor fixes the remaining-relive count shown in the text. Init lays out the window
 * from the "PlayerRelieveGUI" resource with isShowBlack set, and Draw renders only while shown.
 * Both buttons go through GUIEvent, which needs focus, enabled input and the guide manager's
 * consent.
 */
using UnityEngine;

/// <summary>
/// The relive window, opened 2 s after the player dies while relives remain: relive brings the
/// player back (PlayerManager.HandleRelivePlayer closes this window), give up loses the level.
/// </summary>
public class PlayerRelieveGUI : IGUI
{
    private GUIResource guiRes;
    private GuiData gdata;
    private int iReliveLeft;

    /// <summary>
    /// relive_left is copied once, and every draw reads this copy; nothing here changes it while
    /// the window is open.
    /// </summary>
    public PlayerRelieveGUI(int relive_left)
    {
        iReliveLeft = relive_left;
    }

    public void Init()
    {
        gdata = new GuiData();
        gdata.isShow = false;
        gdata.id = (int)GUIType.PlayerRelieve;
        guiRes = new GUIResource("PlayerRelieveGUI");
        gdata.width = guiRes.width;
        gdata.height = guiRes.height;
        gdata.x = guiRes.ox;
        gdata.y = guiRes.oy;
        gdata.isShowBlack = true;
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
        GUI.Label(guiRes.rects[3], S._("你已阵亡"), CommonText.str20middleStyles[0]);
        GUI.Label(guiRes.rects[4], string.Format(S._("剩余复活次数：{0}"), iReliveLeft), CommonText.str20middleStyles[0]);
        if (GUI.Button(guiRes.rects[5], S._("复  活"), CommonStyle.orangeSquareBtnStyle))
        {
            GUIEvent(0);
        }
        if (GUI.Button(guiRes.rects[6], S._("放  弃"), CommonStyle.orangeSquareBtnStyle))
        {
            GUIEvent(1);
        }
    }

    public void GUIEvent(int eventType)
    {
        // Clicks count only while this window has focus and input is enabled, and the guide
        // manager can block them too, so a click during a guide step does nothing.
        if (gdata.isFocus == false || Control.inputManager.GetState() == false)
            return;

        if (!Control.myGuideManager.CanTriggerUiEvent())
            return;

        // Both button ids are below 101, so each click plays the button sound before its action.
        if (eventType < 101)
            Control.audioManager.PlaySound("ui/anjian", 0.0f, 0.0f);

        switch (eventType)
        {
            case 0:
                Control.playerManager.HandleRelivePlayer();
                break;
            // Unlike relive, give up closes this window itself before the scene manager shows the
            // lost level.
            case 1:
                Control.guiManager.CloseGUI(gdata.id);
                Control.sceneManager.DisplayFailedFuben();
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
        return;
    }

    public GuiData GetGUIData()
    {
        return gdata;
    }

    public void SetGUIResourceList() { }
}
