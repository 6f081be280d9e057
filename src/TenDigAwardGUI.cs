/*
 * Shows the goods won by a dig as a scrolling grid of five per row. Cells are revealed one at a
 * time with a five-frame animation, and goods of orange quality or higher get a moving highlight
 * material and a sound. Goods arrive through the constructor or ResetGoods; Init or ResetGoods
 * loads their icons and passes each through HandleGetGoods. Action then advances iShowDigIndex and
 * fShowInter, and DrawAward picks each cell's look by comparing its index to iShowDigIndex. Only
 * when finishShow is set does Window enable the one-dig and ten-dig buttons, which GUIEvent routes
 * to DigManager.
 */
using UnityEngine;

public class TenDigAwardGUI : IGUI 
{
	/// <summary>
	/// Animation frames per second for a high-quality cell; other cells run at twice this rate.
	/// </summary>
	const float DIG_SPEED = 5f;
	
	const int DIG_TEX_COUNT = 5;
	/// <summary>
	/// Number of empty placeholder cells drawn when there are no goods.
	/// </summary>
	const int MIN_COUNT = 10;
	const int COUNT_PET_LINE = 5;
	GUIResource guiRes;
	GuiData gdata;
	Goods tenDigPresent;
	Goods[] digProps;
	/// <summary>
	/// Parallel to digProps; an entry stays null for goods below orange, and DrawAward then draws
	/// the icon without a material.
	/// </summary>
	Material []digMaterials;
	bool finishShow;
	float fShowInter;
	int iShowTexIndex;
	/// <summary>
	/// Index of the cell being animated. It is -1 when there is nothing to show and reaches
	/// digProps.Length when the reveal ends.
	/// </summary>
	int iShowDigIndex;
	Slide slide;
	
	bool isHighQualityProp;
	Color color;
	
	Goods currGoods;
	
	public TenDigAwardGUI(Goods []props,Goods present)
	{
		digProps = props;
		tenDigPresent = present;

		if(digProps!=null && digProps.Length>0)
		{
			// Highlight color built from 0–255 components, about a bright yellow.
			color = new Color(219/255f, 212/255f, 7/255f, 1f);
			digMaterials = new Material[digProps.Length];
			for(int i=0;i<digProps.Length;++i)
			{
				if(digProps[i].bQuality<(int)ePropsColor.ORANGE) continue;
				
				digMaterials[i] = new Material(Shader.Find("TalraLia/UI Effect/HighLight"));
				digMaterials[i].SetFloat("_LightWidth",0.5f);
				digMaterials[i].SetFloat("_LightPower",1.5f);
				digMaterials[i].SetFloat("_LightAngel",-30.2f);
				digMaterials[i].SetColor("_LightColor",color);

			}
		}
	}
	
	#region IGUI 成员

    public void Init()
	{
		gdata = new GuiData();
		
		gdata.isShow = false;
		gdata.id = (int)GUIID.TENDIG_AWARD_GUI;
		
		guiRes = new GUIResource("TenDigAwardGUI");
		
		gdata.width = guiRes.width;
		gdata.height = guiRes.height;
		gdata.x = guiRes.ox;
		gdata.y = guiRes.oy;
		
		// This stays -1 when digProps is null, so Action never starts a reveal.
		iShowDigIndex = -1;
		
		slide = new Slide(guiRes.rects[21],Control.inputManager,-1,SlideType.UpDown,1000);
		
		Props []mails = null;
		
		if(digProps!=null)
		{
			for(int i=0;i<digProps.Length;++i)
			{
				digProps[i].LoadIcon();
				// Every good shares one mails reference, which starts at null, across these
				// HandleGetGoods calls.
				digProps[i].HandleGetGoods(ref mails, 1, false);
			}
			
			iShowDigIndex = 0;
			// Cell 0 takes its own quality, as Action gives the next cells theirs.
			isHighQualityProp = digProps.Length > 0 && digProps[0].bQuality >= (int)ePropsColor.ORANGE;
			if(isHighQualityProp)
				Control.audioManager.PlaySound("ui/wabao_huode_gaopin",0,0);
		}
    }

	public void Open()
	{	
		gdata.isShow = true;
		
		if(tenDigPresent!=null)
		{
			// The present is shown in its own GUI on top of this one.
			Control.guiManager.OpenGUI(new DigPresentGUI(tenDigPresent));
		}
	}
	
	public void Close()
	{
		gdata = null;
		
		if (guiRes != null)
		{
			guiRes.Free();
			guiRes = null;
		}
		
		if(digProps!=null)
		{
			for(int i=0;i<digProps.Length;++i)
			{
				// Icons loaded in Init or ResetGoods are handed back with LoadIcon(true) for each
				// good.
				digProps[i].LoadIcon(true);	
			}
		}
		
		if(digMaterials!=null)
		{
			for(int i=0;i<digMaterials.Length;++i)
			{
				if(digMaterials[i]!=null)
				{
					Object.DestroyImmediate(digMaterials[i]);
				}
			}
		}
	}
	
	public void Action()
	{
		// The reveal and the highlight sweep advance only while this GUI has focus.
		if (gdata != null && gdata.isFocus)
		{
			if(!finishShow && iShowDigIndex!=-1)
			{
				// For a high-quality cell the five frames take 1 s at 5 per second; otherwise they
				// take 0.5 s at 10 per second.
				fShowInter += Time.deltaTime*DIG_SPEED*(isHighQualityProp?1:2);
				
				iShowTexIndex = (int)fShowInter%DIG_TEX_COUNT;
				
				// After the fifth frame the next cell starts. fShowInter is reset only when
				// another cell exists, and finishShow then stops all further counting.
				if((int)fShowInter>=DIG_TEX_COUNT)
				{
					++iShowDigIndex;
					
					if(iShowDigIndex < digProps.Length)
					{
						fShowInter = 0;
						
						// The new cell's quality sets its animation speed and whether the
						// high-quality sound plays.
						isHighQualityProp = digProps[iShowDigIndex].bQuality >= (int)ePropsColor.ORANGE;
						if(isHighQualityProp)
						{
							Control.audioManager.PlaySound("ui/wabao_huode_gaopin",0,0);
						}
					}
					else
					{
						finishShow = true;
					}
				}
			}
			
			if(digMaterials!=null)
			{
				for(int i=0;i<digMaterials.Length;++i)
				{
					if(digMaterials[i]!=null)
					{
						// Every highlight material gets the same position, driven by time, so all
						// highlights sweep together.
						digMaterials[i].SetFloat("_LightPos",Time.time*0.5f);
					}
				}
			}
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
	
	
	#endregion
	
	private void Window(int windowID)
	{
		//2
		GUI.DrawTexture(guiRes.rects[2], guiRes.images[2]);
		//17
		GUI.DrawTexture(guiRes.rects[17], guiRes.images[17]);
		
		//关闭按钮
		if(GUI.Button(guiRes.rects[87], "",CommonStyle.closeBtnStyle))
        {
			GUIEvent((int)ClickButtonType.Close);
        }
		
		//3
		GUI.DrawTexture(guiRes.rects[3], guiRes.images[3]);
		//4
		GUI.DrawTexture(guiRes.rects[4], guiRes.images[4]);
        
		DrawAward();
		
		if (finishShow)
		{
			// While the used count is below the free allowance the button reads free. Otherwise it
			// shows the cost icon and the price; for example, 0 used of 1 free gives the free
			// button.
			if (DigManager.iOneDigTime >= DigManager.iFreeOneDigTime)
			{
				if (GUI.Button(guiRes.rects[11], "", CommonStyle.orangeSquareBtnStyle))
				{
					GUIEvent((int)ClickButtonType.OneDig);
				}
				GUI.DrawTexture(guiRes.rects[13], guiRes.images[13]);
				GUI.Label(guiRes.rects[15], DigManager.iOneDigPrice.ToString(), CommonText.str30rightStyles[0]);
			}
			else if (GUI.Button(guiRes.rects[11], S._("免费"), CommonStyle.orangeSquareBtnStyle))
			{
				GUIEvent((int)ClickButtonType.OneDig);
			}
			
			if (DigManager.iTenDigTime >= DigManager.iFreeTenDigTime)
			{
				if (GUI.Button(guiRes.rects[12], "", CommonStyle.bigGreenSquareBtnStyle))
				{
					GUIEvent((int)ClickButtonType.TenDig);
				}
				GUI.DrawTexture(guiRes.rects[14], guiRes.images[13]);
				GUI.Label(guiRes.rects[16], DigManager.iTenDigPrice.ToString(), CommonText.str30rightStyles[0]);
				
				GUI.DrawTexture(guiRes.rects[18], guiRes.images[18]);
			}
			else if (GUI.Button(guiRes.rects[12], S._("免费"), CommonStyle.bigGreenSquareBtnStyle))
			{
				GUIEvent((int)ClickButtonType.TenDig);
			}
		}
		else
		{	
			// During the reveal the buttons are drawn gray and their click result is ignored, so
			// no dig can start.
			GUI.Button(guiRes.rects[11], "", CommonStyle.bigGrayBtnStyle);
			GUI.DrawTexture(guiRes.rects[13], guiRes.images[13]);
			GUI.Label(guiRes.rects[15], DigManager.iOneDigPrice.ToString(), CommonText.str30rightStyles[0]);
			
			//挖宝10次
			GUI.Button(guiRes.rects[12], "", CommonStyle.bigGrayBtnStyle);
			GUI.DrawTexture(guiRes.rects[14], guiRes.images[13]);
			GUI.Label(guiRes.rects[16], DigManager.iTenDigPrice.ToString(), CommonText.str30rightStyles[0]);
			
			GUI.DrawTexture(guiRes.rects[18], guiRes.images[18]);
		}
		
		GUI.Label(guiRes.rects[44], S._("挖宝一次"), CommonText.str24middleStyles[0]);
		GUI.Label(guiRes.rects[45], S._("挖宝十次"), CommonText.str24middleStyles[0]);
	}
	
	void DrawAward()
	{
		// With no goods, 10 empty slots are drawn in two rows of five, and the scroll length is
		// set to two rows.
		if(digProps == null || digProps.Length<=0)
		{
			GUI.BeginGroup(guiRes.rects[21]);
			
			Rect tRect = new Rect(guiRes.rects[5]);
			
			for(int i=0;i<MIN_COUNT;++i)
			{
				tRect.x = (i%COUNT_PET_LINE)*guiRes.rects[33].width;
				
				tRect.y = (i/COUNT_PET_LINE)*(guiRes.rects[33].height)+slide.CurrSlidePos;
				
				GUI.DrawTexture(tRect,guiRes.images[5]);
			}
			
			slide.MaxLength = guiRes.rects[33].height*2;
			
			GUI.EndGroup();
			return;
		}
		
		
		// slidePos combines the negated origin of rects[33] with the current scroll offset. It
		// goes into every OffsetRect call along with the cell's column and row offsets.
		Vector2 slidePos = new Vector2(-guiRes.rects[33].x,slide.CurrSlidePos-guiRes.rects[33].y);
		
		float weight = 0;
		float height = 0;
		
		GUI.BeginGroup(guiRes.rects[21]);
		
		Rect rect = guiRes.rects[5];

        for (int i = 0; i < digProps.Length; ++i)
        {
            // Column and row come from the index; for example, i = 7 gives column 2 and row 1.
            weight = (i % COUNT_PET_LINE) * guiRes.rects[33].width;
            height = (i / COUNT_PET_LINE) * guiRes.rects[33].height;

            // The cell being shown plays the animation frame, earlier cells show the finished
            // good, and later cells show the hidden image 6.
            if (i == iShowDigIndex)
            {
                GUI.DrawTexture(Slide.OffsetRect(guiRes.rects[6], slidePos, weight, height), CommonTexture2.DigShowTexs[iShowTexIndex]);
            }
            else if (i < iShowDigIndex)
            {
                rect = Slide.OffsetRect(guiRes.rects[5], slidePos, weight, height);

                GUI.DrawTexture(rect, CommonTexture2.PropsColorBGSquare[digProps[i].bQuality]);

                if (digMaterials[i] == null)
                    GUI.DrawTexture(rect, digProps[i].icon);
                else
                    UnityEngine.Graphics.DrawTexture(rect, digProps[i].icon, digMaterials[i]);

                GUI.DrawTexture(rect, guiRes.images[84]);
                
				GUI.Label(Slide.OffsetRect(guiRes.rects[40], slidePos, weight, height), digProps[i].NeedCount.ToString(), CommonText.str16middleStyles[0]);
				GUI.Label(Slide.OffsetRect(guiRes.rects[19], slidePos, weight, height), digProps[i].strName, CommonText.str16middleStyles[digProps[i].bQuality]);

                // The click also needs slide.IsClick to be true, so a press that the slide does
                // not report as a click does not open the info window.
                if (GUI.Button(rect, "", UnityEngine.GUIStyle.none) && slide.IsClick)
                {
                    currGoods = digProps[i];
                    GUIEvent((int)ClickButtonType.DigProp);
                }
            }
            else
            {
                GUI.DrawTexture(Slide.OffsetRect(guiRes.rects[6], slidePos, weight, height), guiRes.images[6]);
            }
        }

		// Rows of COUNT_PET_LINE items. For example, 10 items give 2 × row height.
		slide.MaxLength = (digProps.Length/COUNT_PET_LINE + (digProps.Length%COUNT_PET_LINE>0?1:0))*guiRes.rects[33].height;
		
		GUI.EndGroup();
	}
	
	public void GUIEvent(int eventType)
	{
		// Events are dropped without focus, when the input manager's state is false, or when the
		// guide blocks UI events.
		if (!gdata.isFocus || !Control.inputManager.GetState()) return;
		if (!Control.myGuideManager.CanTriggerUiEvent(false)) return;
		if(eventType < 101)
			Control.audioManager.PlaySound("ui/anjian",0,0);
		
		switch(eventType)
		{
			case (int)ClickButtonType.Close:
				Control.guiManager.CloseGUI(gdata.id);
				break;
			case (int)ClickButtonType.OneDig:
			
				DigManager.OneDig();
				// A single dig closes this window, while a ten-dig leaves it open.
				Control.guiManager.CloseGUI(gdata.id);
				
				break;
			case (int)ClickButtonType.TenDig:
			
				DigManager.TenDig();
				
				break;
			case (int)ClickButtonType.DigProp:
				
				if (currGoods != null)
				{
                    Control.guiManager.OpenGUI(new PropsInfoGUI(currGoods.icon, currGoods.strDes, currGoods.strName, currGoods.bQuality));
				}
				break;
		}
	}
	
	public void SetFoucs(bool ok)
	{
		gdata.isFocus = ok;
	}
	
	/// <summary>
	/// Swaps in a new set of goods: the old icons are handed back, the new ones are loaded and
	/// passed through HandleGetGoods, and the reveal state and highlight materials are rebuilt so
	/// the animation replays from cell 0.
	/// </summary>
	public void ResetGoods(Goods []awards,Goods present)
	{
		if(digProps != null)
		{
			for(int i=0;i<digProps.Length;++i)
			{
				digProps[i].LoadIcon(true);					
			}
		}
		
		digProps = awards;
        this.tenDigPresent = present;
		
		if(digProps != null)
		{
            Props[] mails = null;
		    for(int i=0;i<digProps.Length;++i)
		    {
				digProps[i].LoadIcon();
				digProps[i].HandleGetGoods(ref mails, 1, false);
			}
			isHighQualityProp = digProps.Length > 0 && digProps[0].bQuality >= (int)ePropsColor.ORANGE;
			if(isHighQualityProp)
				Control.audioManager.PlaySound("ui/wabao_huode_gaopin",0,0);
		}
		
		if(tenDigPresent!=null)
		{
			Control.guiManager.OpenGUI(new DigPresentGUI(tenDigPresent));
		}
		
		// Resetting these three fields restarts Action's reveal from the first cell.
		finishShow = false;
		
		fShowInter = 0;
		
		iShowDigIndex = 0;
		
		if(digMaterials!=null)
		{
			for(int i=0;i<digMaterials.Length;++i)
			{
				if(digMaterials[i]!=null)
				{
					Object.DestroyImmediate(digMaterials[i]);
				}
			}
			// Old materials are destroyed before new ones are made, so none are left alive from
			// the previous set.
			digMaterials = null;
		}
		
		if(digProps!=null && digProps.Length>0)
		{
			digMaterials = new Material[digProps.Length];
			for(int i=0;i<digProps.Length;++i)
			{
				if(digProps[i].bQuality<(int)ePropsColor.ORANGE) continue;
				
				digMaterials[i] = new Material(Shader.Find("TalraLia/UI Effect/HighLight"));
				digMaterials[i].SetFloat("_LightWidth",0.5f);
				digMaterials[i].SetFloat("_LightPower",1.5f);
				digMaterials[i].SetFloat("_LightAngel",-30.2f);
				digMaterials[i].SetColor("_LightColor",color);

			}
		}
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
