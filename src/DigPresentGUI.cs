/*
 * Shows the goods granted as the ten-dig bonus, with a congratulation line and a confirm button
 * that closes the window. The goods come in through the constructor. Init loads the goods' icon
 * and calls HandleGetGoods with a count of 1, so that handling runs once per Init, before the
 * window is shown. Close frees the layout, nulls gdata and reverses the icon load.
 */
using System;
using UnityEngine;
using ICSharpCode.SharpZipLib.Zip;

/// <summary>
/// 挖宝界面

/// </summary>
public class DigPresentGUI : IGUI
{	
	/// <summary>
	/// 界面相关资源
	/// </summary>
	private GUIResource guiRes = null;
	/// <summary>
	/// 界面数据
	/// </summary>
	private GuiData gdata = null;
	
	private Scene clickScene = null;
	
	Goods toGetGoods;
		
	public DigPresentGUI(Goods good)
	{
		toGetGoods = good;	
	}

    public void Init()
    {
        gdata = new GuiData();
		gdata.isShow = false;
		gdata.id = 78;
        guiRes = new GUIResource("DigPresentGUI");
        gdata.width = guiRes.width;
        gdata.height = guiRes.height;
        gdata.x = guiRes.ox;
        gdata.y = guiRes.oy;
		gdata.isDrawEconomic = true;
			
		if (toGetGoods != null)	{
			toGetGoods.LoadIcon(false);
			Props[] removeProps = null;
			// removeProps starts as null and is passed by ref as HandleGetGoods requires; it is
			// not read afterwards.
			toGetGoods.HandleGetGoods(ref removeProps, 1, false);
		}
    }
	
	public void Open()
	{
		gdata.isShow = true;
	}
	
	public void Close()
	{
		if (guiRes != null) {
			guiRes.Free();
			guiRes = null;
		}
		gdata = null;	
		
		if (toGetGoods != null)
		{
			// This LoadIcon(true) is paired with the LoadIcon(false) in Init.
			toGetGoods.LoadIcon(true);
		}
	}
	
	public void Action()
    {
        if (gdata != null)
        {
        }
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

		GUI.Label(guiRes.rects[106], S._("恭喜获得十连挖额外赠送物品！"), CommonText.str22middleStyles[16]);
		
		if (toGetGoods != null) {
			// The name's text style is indexed by bQuality, so the quality must be inside the
			// bounds of str16rightStyles.
			GUI.Label(guiRes.rects[22], toGetGoods.strName, CommonText.str16rightStyles[(int)toGetGoods.bQuality]);
			GUI.Label(guiRes.rects[3], string.Format("x{0}", toGetGoods.NeedCount), CommonText.str16leftStyles[16]);
		}
		
		if (GUI.Button(guiRes.rects[5], S._("确  定"), CommonStyle.orangeSquareBtnStyle))
		{
			GUIEvent(0);	
		}
    }
	
	public void GUIEvent(int eventType)
    {
        // Clicks are ignored unless the window has focus, input is enabled and the guide manager
        // allows UI events.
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
			// The only event is confirm, which closes the window through the GUI manager by its
			// id.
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
