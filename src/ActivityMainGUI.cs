/*
 * Init builds the window's GuiData from the GUIResource layout, with the dark backdrop on, and
 * Open shows it. Draw paints the background, the title and one button inside a group at the
 * window's position. A click is routed through GUIEvent, which ignores it unless the window has
 * focus, input is enabled and the guide allows UI events. Close frees the resource and drops
 * gdata, after which Draw does nothing.
 */
using UnityEngine;

/// <summary>
/// Opened by the results screen when a level is over: its button goes back to town.
/// </summary>
public class ActivityMainGUI : IGUI
{
    private GUIResource guiRes;
    private GuiData gdata;

    public void Init()
    {
        gdata = new GuiData();
        gdata.isShow = false;
        gdata.id = (int)EGUIWindow.ActivityMainGUI;
        guiRes = new GUIResource("ActivityMainGUI");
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
        // Draw checks gdata for null, so a closed window simply stops drawing.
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
        GUI.Label(guiRes.rects[3], S._("关卡结束"), CommonText.str20middleStyles[0]);
        if (GUI.Button(guiRes.rects[4], S._("返回城镇"), CommonStyle.orangeSquareBtnStyle))
        {
            GUIEvent(0);
        }
    }

    public void GUIEvent(int eventType)
    {
        // Reads gdata, so it must not run after Close.
        if (gdata.isFocus == false || Control.inputManager.GetState() == false)
            return;

        if (!Control.myGuideManager.CanTriggerUiEvent())
            return;

        // Event ids below 101 play the button sound.
        if (eventType < 101)
            Control.audioManager.PlaySound("ui/anjian", 0.0f, 0.0f);

        switch (eventType)
        {
            case 0:
                // Entering the town closes every window, this one included.
                ChooseFubenGUI.LoginMainScene();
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
