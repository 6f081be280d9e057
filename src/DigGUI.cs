/*
 * Draws the treasure-dig window and passes its clicks to DigManager. The window has a one-dig
 * button and a ten-dig button, each with a price or a free label, plus the bonus goods for ten
 * digs and a close button. Init must run before Open or Draw: it builds gdata and guiRes and loads
 * the two button icons and the bonus icon. Close frees all of these and nulls gdata, after which
 * Draw draws nothing. Clicks go through GUIEvent, and ModifyTenDigPresent refreshes the bonus
 * shown.
 */
using System;
using UnityEngine;
using ICSharpCode.SharpZipLib.Zip;

/// <summary>
/// 挖宝界面

/// </summary>
public class DigGUI : IGUI
{
    public const int HIGH_QUALITY = 2;

	/// <summary>
	/// 界面相关资源
	/// </summary>
	private GUIResource guiRes = null;
	/// <summary>
	/// 界面数据
	/// </summary>
	private GuiData gdata = null;
	
	private Scene clickScene = null;
	
	/// <summary>
	/// Label text for the ten-dig bonus, in the form "name Xcount"; it stays empty while DigManager
	/// has no bonus.
	/// </summary>
	string strTenDigPresent = string.Empty;
	
	float fStarWidth = 0;
	
	Goods tenDigPresent = null;
	
	private Texture2D oneDigTex;
	private Texture2D tenDigTex;

	public DigGUI()
	{}

    public void Init()
    {
        gdata = new GuiData();
		gdata.isShow = false;
		gdata.id = 59;
        guiRes = new GUIResource("DigGUI");
        gdata.width = guiRes.width;
        gdata.height = guiRes.height;
        gdata.x = guiRes.ox;
        gdata.y = guiRes.oy;
		gdata.isDrawEconomic = true;
		
		
		// The bonus comes from DigManager; for example, strName "Gem" with NeedCount 5 gives the
		// label "Gem X5".
		tenDigPresent = DigManager.GetTenDigPresent();
		if (tenDigPresent != null) {
			tenDigPresent.LoadIcon(false);
			strTenDigPresent = string.Format("{0} X{1}", tenDigPresent.strName, tenDigPresent.NeedCount);
		}
		
		// Both icons are requested at 60 by 60, and Close frees them by the same DigManager names.
		oneDigTex = Resource.GetIcon(DigManager.strOneDigTex, 60, 60, false, false);
		tenDigTex = Resource.GetIcon(DigManager.strTenDigTex, 60, 60, false, false);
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
		// With gdata null, Draw and Action do nothing until Init runs again.
		gdata = null;
		
		Resource.FreeIcon(DigManager.strOneDigTex);
		Resource.FreeIcon(DigManager.strTenDigTex);
		
		// The LoadIcon(true) call undoes the LoadIcon(false) made for this bonus in Init or
		// ModifyTenDigPresent.
		if (tenDigPresent != null) {
			tenDigPresent.LoadIcon(true);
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

		Graphics.DrawTextureWithPixBorder(guiRes.rects[17], guiRes.images[17], 10);		

		GUI.DrawTexture(guiRes.rects[16], guiRes.images[16]);
		//普通挖宝
		GUI.DrawTexture(guiRes.rects[3], oneDigTex);
		GUI.DrawTexture(guiRes.rects[4], tenDigTex);
		// Once iOneDigTime reaches iFreeOneDigTime, the button has no text and the price label and
		// image 7 are drawn beside it; below that, it reads free. For example, with a limit of 1,
		// a value of 0 shows free and a value of 1 shows the price.
		if (DigManager.iOneDigTime >= DigManager.iFreeOneDigTime) {
			if (GUI.Button(guiRes.rects[5], string.Empty, CommonStyle.orangeSquareBtnStyle)) {
				//挖一次宝
				GUIEvent(1);
			}
			GUI.Label(guiRes.rects[9], DigManager.iOneDigPrice.ToString(), CommonText.str30rightStyles[0]);
			GUI.DrawTexture(guiRes.rects[7], guiRes.images[7]);
		} else {
			if (GUI.Button(guiRes.rects[5], S._("免费"), CommonStyle.orangeSquareBtnStyle)) {
				//挖一次宝
				GUIEvent(1);
			}	
		}
		
		//今日免费挖宝
		if (DigManager.iTenDigTime >= DigManager.iFreeTenDigTime) {
			// The ten-dig button follows the same rule with its own counters. Image 7 is reused
			// next to the price, and image 11 is drawn as well.
			if (GUI.Button(guiRes.rects[6], string.Empty, CommonStyle.bigGreenSquareBtnStyle)) {
				//十连挖宝
				GUIEvent(2);
			}
			GUI.DrawTexture(guiRes.rects[8], guiRes.images[7]);
			GUI.Label(guiRes.rects[10], DigManager.iTenDigPrice.ToString(), CommonText.str30rightStyles[0]);
			GUI.DrawTexture(guiRes.rects[11], guiRes.images[11]);
		} else {
			if (GUI.Button(guiRes.rects[6], S._("免费"), CommonStyle.bigGreenSquareBtnStyle)) {
				//十连挖宝
				GUIEvent(2);
			}
		}
		//十连挖宝赠送
		GUI.DrawTexture(guiRes.rects[12], guiRes.images[12]);
		GUI.Label(guiRes.rects[13], S._("十连挖即可额外获赠"), CommonText.str16rightStyles[0]);
		GUI.Label(guiRes.rects[14], strTenDigPresent, CommonText.str16rightStyles[4]);
			
		if (tenDigPresent != null) {
			// bQuality indexes the coloured background squares, so it must be inside the bounds of
			// PropsColorBGSquare. The icon is then drawn over that background in the same rect.
			GUI.DrawTexture(guiRes.rects[15], CommonTexture2.PropsColorBGSquare[(int)tenDigPresent.bQuality]);
			GUI.DrawTexture(guiRes.rects[15], tenDigPresent.icon);
		}
		
		if (GUI.Button(guiRes.rects[87], string.Empty, CommonStyle.closeBtnStyle))
		{
			//关闭按钮
			this.GUIEvent(0);
		}
    }
	
	public void GUIEvent(int eventType)
    {
        // Clicks are dropped unless this window has focus and the input manager reports input
        // enabled.
        if (!gdata.isFocus || !Control.inputManager.GetState())
        {
            return;
        }
		
		if (!Control.myGuideManager.CanTriggerUiEvent())
		{
			return;
		}
		
		// Event types below 101 play the button sound; the callers here pass only 0, 1 and 2.
		if (eventType < 101)
        {
            Control.audioManager.PlaySound("ui/anjian", 0, 0);
        }
		
        switch (eventType)
        {
		case 0:
			//关闭
			Control.guiManager.CloseGUI(gdata.id);
			break;
		case 1:
			//挖一次宝
			DigManager.OneDig();
			break;
		case 2:
			//十连挖宝
			DigManager.TenDig();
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
	
	/// <summary>
	/// Releases the old bonus icon before loading the new one; if no bonus is returned, the text
	/// is cleared.
	/// </summary>
	public void ModifyTenDigPresent()
	{
		if (tenDigPresent != null) {
			tenDigPresent.LoadIcon(true);
		}
		
		strTenDigPresent = string.Empty;
		tenDigPresent = DigManager.GetTenDigPresent();
		if (tenDigPresent != null) {
			tenDigPresent.LoadIcon(false);
			strTenDigPresent = string.Format("{0} X{1}", tenDigPresent.strName, tenDigPresent.NeedCount);
		}
	}
}
