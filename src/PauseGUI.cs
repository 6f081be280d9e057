using UnityEngine;

/// <summary>
/// The fight's pause menu: the game is paused while it is open (Control.Pause); continue closes
/// it, restart plays the level again from its start, leave goes back to town.
/// </summary>
public class PauseGUI : IGUI
{
    private GUIResource guiRes;
    private GuiData gdata;

    public void Init()
    {
        gdata = new GuiData();
        gdata.isShow = false;
        gdata.id = (int)EGUIWindow.PauseGUI;
        guiRes = new GUIResource("PauseGUI");
        gdata.width = guiRes.width;
        gdata.height = guiRes.height;
        gdata.x = guiRes.ox;
        gdata.y = guiRes.oy;
        gdata.isShowBlack = true;
    }

    public void Open()
    {
        gdata.isShow = true;
        Control.Pause++;
    }

    public void Close()
    {
        if (guiRes != null)
        {
            guiRes.Free();
            guiRes = null;
        }
        gdata = null;
        // A scene change zeroes the counter before it closes every window.
        if (Control.Pause > 0)
            Control.Pause--;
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
        GUI.Label(guiRes.rects[3], S._("暂  停"), CommonText.str20middleStyles[0]);
        if (GUI.Button(guiRes.rects[4], S._("继续游戏"), CommonStyle.orangeSquareBtnStyle))
        {
            GUIEvent(0);
        }
        if (GUI.Button(guiRes.rects[5], S._("重新开始"), CommonStyle.orangeSquareBtnStyle))
        {
            GUIEvent(1);
        }
        if (GUI.Button(guiRes.rects[6], S._("退出关卡"), CommonStyle.orangeSquareBtnStyle))
        {
            GUIEvent(2);
        }
    }

    public void GUIEvent(int eventType)
    {
        if (gdata.isFocus == false || Control.inputManager.GetState() == false)
            return;

        if (!Control.myGuideManager.CanTriggerUiEvent())
            return;

        if (eventType < 101)
            Control.audioManager.PlaySound("ui/anjian", 0.0f, 0.0f);

        switch (eventType)
        {
            case 0:
                Control.guiManager.CloseGUI(gdata.id);
                break;
            case 1:
                Control.guiManager.CloseGUI(gdata.id);
                Control.sceneManager.ResetFuben();
                // The level is rebuilt in place; a fresh load of the same scene ends the reset's
                // loading state through SceneManager.FinishSceneLoad.
                Control.current_scene_info = new SceneInfo(SceneManager.sceneCore.strResources);
                break;
            case 2:
                Control.guiManager.CloseGUI(gdata.id);
                Control.sceneManager.ExistFuben();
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
