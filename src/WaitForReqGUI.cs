using UnityEngine;

/// <summary>
/// 等待服务器: shown while a request to the server runs, over every other window; the handled
/// answer closes it through CallBack.
/// </summary>
public class WaitForReqGUI : IGUI
{
    private GUIResource guiRes = null;
    private GuiData gdata = null;

    private int iType;
    private float fStartTime;

    // A request gives up after 9 s (NetManager.GetResponseData) and hands on its failure; should
    // none come, the wait ends by itself a little later.
    private const float MAX_WAIT_TIME = 10f;

    public WaitForReqGUI(int type)
    {
        iType = type;
    }

    public void Init()
    {
        gdata = new GuiData();
        gdata.isShow = false;
        gdata.id = 6;
        guiRes = new GUIResource("WaitForReqGUI");
        gdata.width = guiRes.width;
        gdata.height = guiRes.height;
        gdata.x = guiRes.ox;
        gdata.y = guiRes.oy;
        fStartTime = Time.realtimeSinceStartup;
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

    /// <summary>
    /// The answer of a request of this type was handled: the wait ends.
    /// </summary>
    public void CallBack(int type)
    {
        if (type == iType && gdata != null)
        {
            Control.guiManager.CloseGUI(gdata.id);
        }
    }

    public void Action()
    {
        if (gdata != null && Time.realtimeSinceStartup - fStartTime > MAX_WAIT_TIME)
        {
            Control.guiManager.CloseGUI(gdata.id);
        }
    }

    public void Draw()
    {
        if (gdata != null && gdata.isShow)
        {
            GUI.BeginGroup(new Rect(gdata.x, gdata.y, gdata.width, gdata.height));
            GUI.DrawTexture(guiRes.rects[2], guiRes.images[2]);
            GUI.Label(guiRes.rects[3], S._("正在连接服务器，请稍候..."), CommonText.str22middleStyles[16]);
            GUI.EndGroup();
        }
    }

    public void GUIEvent(int eventType)
    {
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
