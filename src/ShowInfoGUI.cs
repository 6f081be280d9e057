/*
 * Shows a message box through the IGUI calls: Init builds the window data and layout from the
 * "ShowInfoGUI" resource, Open makes it visible, and Draw paints the background, title, content
 * and confirm button on each GUI pass. The confirm button goes through GUIEvent, which asks the
 * GUI manager to close the window. Close frees the resource and clears gdata, so Init must run
 * before Open and Draw, and Draw paints nothing after Close.
 */
using UnityEngine;

/// <summary>
/// 提示框: a message with an optional title, closed by its confirm button.
/// </summary>
public class ShowInfoGUI : IGUI
{
    private GUIResource guiRes = null;
    private GuiData gdata = null;

    private string strContent;
    private string strTitle;

    // The flag is false at every call; nothing here depends on it.
    public ShowInfoGUI(bool bFlag, string content, string title)
    {
        strContent = content;
        strTitle = title;
    }

    public void Init()
    {
        gdata = new GuiData();
        // Starts hidden, and Draw paints only while isShow is true, so nothing appears before
        // Open.
        gdata.isShow = false;
        gdata.id = (int)EGUIWindow.ShowInfoGUI;
        guiRes = new GUIResource("ShowInfoGUI");
        gdata.width = guiRes.width;
        gdata.height = guiRes.height;
        gdata.x = guiRes.ox;
        gdata.y = guiRes.oy;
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
        // The layout's slots 2 to 5 hold the background, title, content and button, so the
        // resource must define at least six rects.
        GUI.DrawTexture(guiRes.rects[2], guiRes.images[2]);
        GUI.Label(guiRes.rects[3], strTitle, CommonText.str22middleStyles[16]);
        GUI.Label(guiRes.rects[4], strContent, CommonText.str22middleStyles[16]);

        if (GUI.Button(guiRes.rects[5], S._("确  定"), CommonStyle.orangeSquareBtnStyle))
        {
            GUIEvent(0);
        }
    }

    public void GUIEvent(int eventType)
    {
        // A click counts only while this window has focus and the input manager reports input on.
        if (!gdata.isFocus || !Control.inputManager.GetState())
        {
            return;
        }

        if (!Control.myGuideManager.CanTriggerUiEvent())
        {
            return;
        }

        // Event ids below 101 play the click sound first.
        if (eventType < 101)
        {
            Control.audioManager.PlaySound("ui/anjian", 0, 0);
        }

        switch (eventType)
        {
        case 0:
            Control.guiManager.CloseGUI(gdata.id);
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
