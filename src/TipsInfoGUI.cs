/*
 * Shows a text tip centered across the screen that slides up briefly when it appears and closes
 * itself after a set time, then calls an optional callback. Init measures the text to size the box
 * and builds two styles: the colored main text and black copies drawn at ±1 px offsets behind it
 * as an outline. Action runs the countdown and the slide-up, both from startTime, and Draw renders
 * the box, optionally adding the whole seconds left. A time of -1 disables the auto-close.
 */
using UnityEngine;

public class TipsInfoGUI :IGUI {

    private GuiData gdata;

    GUIStyle strMiddleStyle;
	GUIStyle strMiddleBlackStyle;
	Color descColor;
    string content;
	string contentToBlack;

    float startTime;
    bool isShowLeftTime;
    float leftTime;  
	float time;
	TipsEnd endEvent;
	
	float fDefaultLen = 400 * Utils.scaleX;
	float fDefaultMoveDis = 50 * Utils.scaleY;
	float fDefaultMoveTime = 0.3f;

    public TipsInfoGUI(float time,string content,bool isShowLeftTime = false, TipsEnd endEvent = null)
    {
        this.isShowLeftTime = isShowLeftTime;
        this.content = content;
        descColor = CommonText.textColors[(int)eTextColor.Golden];
		this.time = time;
		this.endEvent = endEvent;
		// A zero or negative duration becomes 3 s; only the content-only constructor sets -1,
		// which means the tip never closes on its own.
		if(this.time <= 0)
		{
			this.time = 3f;
		}
    }
	
	public TipsInfoGUI(float time,string content,Color color,bool isShowLeftTime = false)
    {
        this.isShowLeftTime = isShowLeftTime;
        this.content = content;
        descColor = color;
		this.time = time;
		if(this.time <= 0)
		{
			this.time = 3f;
		}
    }

	public TipsInfoGUI(string content)
	{
		isShowLeftTime = false;
		this.content = content;
		descColor = CommonText.textColors[(int)eTextColor.Golden];
		this.time = -1f;
	}

    public void SetGUIResourceList() { }

    #region 成员接口
    public void Init()
	{
		gdata = new GuiData();
		
		gdata.isShow = false;
		gdata.id = (int)GUIID.TIPS_INFO_GUI;
		
		strMiddleStyle = new GUIStyle();
		strMiddleStyle.font	= CommonFont.commonFont;
		strMiddleStyle.fontSize =CommonFont.Size22;
		strMiddleStyle.normal.textColor = descColor;
		strMiddleStyle.alignment 	= TextAnchor.MiddleCenter;
		strMiddleStyle.wordWrap = true;
		
		strMiddleBlackStyle = new GUIStyle();
		strMiddleBlackStyle.normal.textColor = Color.black;
		strMiddleBlackStyle.alignment 	= TextAnchor.MiddleCenter;
		strMiddleBlackStyle.font	= CommonFont.commonFont;
		strMiddleBlackStyle.fontSize = CommonFont.Size22;
		strMiddleBlackStyle.wordWrap = true;

		// Tags in angle brackets are removed so the black copies draw plain text, while the main
		// label keeps its markup.
		contentToBlack = System.Text.RegularExpressions.Regex.Replace(content , @"<[^>]+>" , string.Empty);
		
		Vector2 size = strMiddleStyle.CalcSize(new GUIContent(content));
		// The number of wrapped lines comes from the measured width; for example, 900 px of text
		// at a line length of 400 gives ceil(2.25) = 3.
		int lines = (int)Mathf.Ceil(size.x / fDefaultLen);

		if(lines > 1)
		{
			strMiddleStyle.alignment   = TextAnchor.LowerLeft;
			strMiddleBlackStyle.alignment   = TextAnchor.LowerLeft;
		}
		
		int lineByEnter = System.Text.RegularExpressions.Regex.Matches(content, "\n").Count;
		if(lineByEnter > 0)
		{
			// Explicit newlines add their count plus one; two newlines add 3 lines.
			lines += lineByEnter + 1;
		}

		lines += 1;
		
		gdata.width = fDefaultLen + 20 * Utils.scaleX;
		// The height is lines times the font size plus 5 px gaps; for example, 4 lines at size 22
		// with scale 1 give 88 + 15 = 103.
		gdata.height = lines * strMiddleStyle.fontSize + (lines - 1) * 5 * Utils.scaleY;
		
		gdata.x	= (Screen.width - gdata.width) * 0.5f;
		gdata.y	= 300*Utils.scaleY;
		

        // startTime drives both the auto-close countdown and the slide-up animation.
        startTime = Time.time;
	}
	
	void Free()
	{
        gdata = null;
		content = null;
		strMiddleStyle = null;
		strMiddleBlackStyle = null;
	}
	
	public void Open()
	{
		gdata.isShow = true;
	}
	
	public void Close()
	{
		Free();
	}
	
	public void Action()
	{
		if(time != -1)
		{
			if(Time.time - startTime >= time)
			{
                // startTime is reset before closing, so if the guide blocks the close event the
                // tip stays up and tries again after another full duration.
                startTime = Time.time;
				GUIEvent((int)TipsInfoGUIEventType.CLOSE);
				return;
			}
			else
			{
				leftTime = time - (Time.time - startTime);
			}
		}

        //动画效果
        if (gdata != null && Time.time - startTime <= fDefaultMoveTime)
        {
            // The box moves up at a constant rate, covering 50 × scaleY over 0.3 s.
            gdata.y -= (fDefaultMoveDis / fDefaultMoveTime) * Time.deltaTime;
        }
	}
	
	public void Draw()
	{
		if (gdata != null && gdata.isShow)
		{
			GUI.BeginGroup(new Rect(gdata.x, gdata.y, gdata.width, gdata.height));
			
			StringWindow(gdata.id);
			
			GUI.EndGroup();
		}
	}
	
	void StringWindow(int id)
	{
		if (gdata == null) return;
		if(CommonTexture2.TipsInfoBG != null)
        	Graphics.DrawTextureWithPixBorder(new Rect(0, 0, gdata.width, gdata.height), CommonTexture2.TipsInfoBG, 20);

        if (isShowLeftTime)
        {
			// The two black copies sit at (-1,-1) and (+1,+1) under the colored text, giving a
			// dark edge; the seconds left are truncated, so 2.7 shows as 2.
			GUI.Label(new Rect((gdata.width - fDefaultLen) / 2 - 1, -1, fDefaultLen, gdata.height),
					contentToBlack + "(" + (int)leftTime + ")", strMiddleBlackStyle);

			GUI.Label(new Rect((gdata.width - fDefaultLen) / 2 + 1, 1, fDefaultLen, gdata.height),
					contentToBlack + "(" + (int)leftTime + ")", strMiddleBlackStyle);
			
            GUI.Label(new Rect((gdata.width - fDefaultLen) / 2, 0, fDefaultLen, gdata.height),
                    content + "(" + (int)leftTime + ")", strMiddleStyle);
        }
        else
        {
			GUI.Label(new Rect((gdata.width - fDefaultLen) / 2 - 1, -1, fDefaultLen, gdata.height),
					contentToBlack, strMiddleBlackStyle);
			GUI.Label(new Rect((gdata.width - fDefaultLen) / 2 + 1, 1, fDefaultLen, gdata.height),
					contentToBlack, strMiddleBlackStyle);
            GUI.Label(new Rect((gdata.width - fDefaultLen) / 2, 0, fDefaultLen, gdata.height),
                    content, strMiddleStyle);
        }
	}

	public void GUIEvent(int eventType)
	{
        Control.guiManager.currentGUIEventType = eventType;
        
        if (!Control.myGuideManager.CanTriggerUiEvent(false)) return;
        switch(eventType)
        {
            case (int)TipsInfoGUIEventType.CLOSE:
                // The GUI is closed by its fixed ID, and the callback runs only after that close
                // call.
                Control.guiManager.CloseGUI((int)GUIID.TIPS_INFO_GUI);
				
				if(endEvent != null)
				{
					endEvent();
				}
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
    #endregion

    public delegate void TipsEnd();
}
