/*
 * The constructor takes the icon, texts and quality ready-made, so the window loads no data
 * itself; Init only lays it out from the "PropsInfoGUI" resource, hidden until Open. Draw puts the
 * background, quality square, icon, name and description into the layout's rects. The close button
 * passes through GUIEvent, which needs focus, enabled input and the guide manager's consent before
 * it closes the window.
 */
using UnityEngine;

/// <summary>
/// 道具信息: a prop's icon on its quality background, its name in the quality's colour and its
/// description, closed by its close button.
/// </summary>
public class PropsInfoGUI : IGUI
{
    private GUIResource guiRes = null;
    private GuiData gdata = null;

    private Texture2D icon;
    private string strDes;
    private string strName;
    /// <summary>
    /// iQuality indexes both CommonTexture2.PropsColorBGSquare and CommonText.str22middleStyles, so
    /// it must be in range for both arrays.
    /// </summary>
    private int iQuality;

    public PropsInfoGUI(Texture2D icon, string strDes, string strName, int iQuality)
    {
        // The icon is kept as given; Close frees only the layout resource and never the icon.
        this.icon = icon;
        this.strDes = strDes;
        this.strName = strName;
        this.iQuality = iQuality;
    }

    public void Init()
    {
        gdata = new GuiData();
        gdata.isShow = false;
        gdata.id = (int)EGUIWindow.PropsInfoGUI;
        guiRes = new GUIResource("PropsInfoGUI");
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
        GUI.DrawTexture(guiRes.rects[2], guiRes.images[2]);
        GUI.DrawTexture(guiRes.rects[3], CommonTexture2.PropsColorBGSquare[iQuality]);
        // With a null icon, only the quality square shows in that rect.
        if (icon != null)
        {
            GUI.DrawTexture(guiRes.rects[3], icon);
        }
        GUI.Label(guiRes.rects[4], strName, CommonText.str22middleStyles[iQuality]);
        // The description always uses entry 16 of the 16-point left styles, whatever the quality.
        GUI.Label(guiRes.rects[5], strDes, CommonText.str16leftStyles[16]);
        if (GUI.Button(guiRes.rects[6], "", CommonStyle.closeBtnStyle))
        {
            GUIEvent(0);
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
