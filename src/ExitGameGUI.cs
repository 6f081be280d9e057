/*
 * Shows a singleton confirm box, created on first use, that asks whether to leave the game. The
 * static ShowExitQuestion flag controls whether it is visible. Cancel clears that flag, and
 * confirm calls Control.QuitGame.
 */
using UnityEngine;
using ICSharpCode.SharpZipLib.Zip;

/// <summary>
/// 退出游戏提示框

/// </summary>
public class ExitGameGUI
{
	private GUIResource guiRes;
	
	private GuiData gdata;
	
	//是否正在显示推出界面
	static bool isShowExitQuestion = false;
	private static ExitGameGUI exitGameGUI;
	
	public static bool ShowExitQuestion
	{
		get
		{
			return isShowExitQuestion;
		}
		set
		{
			// Pause changes only when the flag changes. Setting false to true adds one, setting
			// true again adds nothing, and setting it back to false takes one away.
			if(isShowExitQuestion != value)
			{
				isShowExitQuestion = value;
				if(isShowExitQuestion)
				{
					Control.Pause ++;
				}
				else
				{
					Control.Pause --;
				}
			}
		}
	}
	
	
	private ExitGameGUI()
	{
		Init();
	}

    public static ExitGameGUI Instance
    {
		get
		{
			if (exitGameGUI == null)
			{
				exitGameGUI = new ExitGameGUI();
			}

            return exitGameGUI;
        }
    }
	
	public void Init()
    {
        gdata = new GuiData();
		gdata.isShow = false;
	    gdata.id = 1;
        guiRes = new GUIResource("QuestionGUI");
        gdata.width = guiRes.width;
        gdata.height = guiRes.height;
        gdata.x = guiRes.ox;
        gdata.y = guiRes.oy;
    }
	
	public void Draw()
    {
        if (gdata != null && ShowExitQuestion)
        {
			// GUIStyle.none keeps the window frame from drawing, so only the textures drawn inside
			// appear.
			GUI.Window (gdata.id, new Rect (gdata.x, gdata.y, gdata.width, gdata.height), QuestionWindow, string.Empty, GUIStyle.none);    
			GUI.BringWindowToFront (gdata.id);
        }
    }
	
	void QuestionWindow (int windowId)
	{
		Graphics.DrawTextureWithPixBorder(guiRes.rects[2], guiRes.images[2], 60);
		MyGUI.Label(guiRes.rects[15], S._("确定要离开游戏?"), CommonText.str26middleStyles[16], 1f);
		if(MyGUI.Button(guiRes.rects[4], S._("取消"), CommonStyle.orangeSquareBtnStyle))
		{
			GUIEvent(2);
			// Returning here stops the confirm button from being handled in the same pass.
			return;
		}
		if(MyGUI.Button(guiRes.rects[23], S._("确定"), CommonStyle.bigGreenSquareBtnStyle))
		{
			GUIEvent(1);
		}
	}
	
	public void GUIEvent(int eventType)
	{
		if(eventType < 101)
        {
            Control.audioManager.PlaySound("ui/anjian", 0, 0);
        }
		
		if(eventType == 1)
		{
			Control.QuitGame();		
		}
		else if(eventType == 2)
		{
			ShowExitQuestion = false;
		}
	}
}
