//StoryGUI_EN
using UnityEngine;

/// <summary>
/// Plays a timed intro sequence. After a 1.5 s delay, six word images are revealed left to right
/// one after another, while the sword frames cycle and two cloud layers scroll. Five seconds after
/// the last word finishes, the same PLAY event as the close button fires.
/// </summary>
public class StoryGUI_EN : IGUI
{
	/// <summary>
	/// Reveal speed per second, as a multiple of rects[21].width; with a width of 100 a word widens
	/// by 250 px per second.
	/// </summary>
	const float WORD_SPEED = 2.5f;
	const float SWORD_SPEED = 1f;
	const float AUTO_CLOSE_TIME = 5f;
	const int SWORD_TEX_COUNT = 3;
	
	GuiData gdata;
	GUIResource guiRes;
	
	Rect []groupRect;
	Rect []wordRect;
	Texture2D []wordTex;
	/// <summary>
	/// -1 before the first word starts, 0 to 5 while a word is being revealed, and 6 once all words
	/// are shown.
	/// </summary>
	int iWordIndex;
	float fWordStart;
	
	public Rect bigCloudRect;
	Rect smallCloudRect;
	
	Texture2D []swordTex;
	int iSwordIndex;
	float fSwordInter;
	
	Material bigClundMaterial;
	Material smallClundMaterial;
	int iCurrSoundIndex;
	/// <summary>
	/// A negative value means no countdown is running. WordIndexAdd sets it to 5 after the last
	/// word, and Action fires PLAY once when it reaches 0.
	/// </summary>
	float fToCloseTime = -1;
	#region IGUI 成员
	public void Init()
	{
		gdata = new GuiData();
		gdata.isShow = false;
		gdata.id = (int)GUIID.STORY_GUI;
		
		guiRes = new GUIResource("StoryGUI");
		gdata.width = guiRes.width;
		gdata.height = guiRes.height;
		gdata.x = guiRes.ox;
		gdata.y = guiRes.oy;
		
		gdata.ForceShowScene = true;
		
		groupRect = new Rect[6];
		groupRect[0] = guiRes.rects[10];
		groupRect[1] = guiRes.rects[11];
		groupRect[2] = guiRes.rects[12];
		groupRect[3] = guiRes.rects[13];
		groupRect[4] = guiRes.rects[14];
		groupRect[5] = guiRes.rects[15];
		
		wordRect = new Rect[6];
		wordRect[0] = guiRes.rects[10];
		wordRect[1] = guiRes.rects[11];
		wordRect[2] = guiRes.rects[12];
		wordRect[3] = guiRes.rects[13];
		wordRect[4] = guiRes.rects[14];
		wordRect[5] = guiRes.rects[15];
		
		// Each clip group starts at width 0 so its word is hidden. The word rect is moved to the
		// origin because it is drawn in the group's own coordinates.
		for(int i=0;i<groupRect.Length;++i)
		{
			groupRect[i].width = 0;
			wordRect[i].x = wordRect[i].y = 0;
		}
		wordTex = new Texture2D[6];
		wordTex[0] = guiRes.images[10];
		wordTex[1] = guiRes.images[11];
		wordTex[2] = guiRes.images[12];
		wordTex[3] = guiRes.images[13];
		wordTex[4] = guiRes.images[14];
		wordTex[5] = guiRes.images[15];
		
		swordTex = new Texture2D[SWORD_TEX_COUNT];
		swordTex[0] = guiRes.images[7];
		swordTex[1] = guiRes.images[8];
		swordTex[2] = guiRes.images[9];
		iSwordIndex = 0;
		
		iWordIndex = -1;
		fWordStart = 1.5f;
		
		bigCloudRect = guiRes.rects[5];
		bigCloudRect.width = Screen.width;
		
		bigClundMaterial = new Material(Shader.Find("TalraLia/UI Effect/Repeat"));
		// Both cloud materials use the same Repeat shader and differ only in their _Speed vector,
		// which has x = 0.25 for the big cloud and -0.1 for the small one.
		bigClundMaterial.SetVector("_Speed",new Vector3(0.25f,0f,1f));
		
		smallClundMaterial = new Material(Shader.Find("TalraLia/UI Effect/Repeat"));
		smallClundMaterial.SetVector("_Speed",new Vector3(-0.1f,0f,1f));
	}
	
	void Free()
	{
		Object.Destroy(bigClundMaterial);
		Object.Destroy(smallClundMaterial);
	}
	
	public void Open()
	{
		gdata.isShow = true;
		Control.audioManager.SetSceneMusics(null,null, EMUSIC_PLAY_MODE.EMUSIC_PLAY_RANDOM, 0f);
	}
	
	public void Close()
	{
		gdata.isShow = false;
		Free();
		gdata = null;
		if (guiRes != null)
		{
			guiRes.Free();
			guiRes = null;
		}
	}
	
	public void Action()
	{
		if (gdata != null && gdata.isShow)
		{
			// The delay counts down first; no word grows during the first 1.5 s of display.
			if(fWordStart>0)
			{
				fWordStart -= Time.deltaTime;
			}
			else
			{
				if(iWordIndex<wordRect.Length)
				{
					// The first step after the delay only moves the index from -1 to 0; the word
					// starts widening on the next frame.
					if(iWordIndex==-1)
					{
						WordIndexAdd();
					}
					else
					{
						groupRect[iWordIndex].width += guiRes.rects[21].width*Time.deltaTime*WORD_SPEED;
						// When the clip is as wide as the word, the next word starts. The width
						// may overshoot slightly, which only widens the clip.
						if(groupRect[iWordIndex].width>=wordRect[iWordIndex].width)
						{
							WordIndexAdd();
						}
					}
				}
			}
			
			fSwordInter += Time.deltaTime*SWORD_SPEED;
			// This advances one frame per second: for example, fSwordInter = 4.3 gives frame 4 % 3
			// = 1.
			iSwordIndex = (int)fSwordInter%SWORD_TEX_COUNT;
			
			if(fToCloseTime>0)
			{
				fToCloseTime -= Time.deltaTime;
				if(fToCloseTime<=0)
				{
					// Clamping to 0 stops the check above from passing again, so PLAY is sent only
					// once.
					fToCloseTime = 0;
					GUIEvent((int)StoryGUIEventType.PLAY);
				}
			}
		}
	}
	
	void WordIndexAdd()
	{
		++iWordIndex;
		// Reaching 6 ends the reveal branch in Action, because iWordIndex < wordRect.Length then
		// fails, and starts the auto-close countdown.
		if(iWordIndex==wordRect.Length)
		{
			fToCloseTime = AUTO_CLOSE_TIME;
			
			return;
		}
	}
	
	public void Draw()
	{
		if (gdata.isShow)
		{
			GUI.BeginGroup(new Rect(0, 0, UnityEngine.Screen.width + 10, UnityEngine.Screen.height + 10));
			Window(gdata.id);
			GUI.EndGroup();
		}
	}
	
	/// <summary>
	/// Draw order sets the layering: background 2, small then big cloud, image 6, the current sword
	/// frame, full-screen overlay 3, then the words on top.
	/// </summary>
	void Window(int windowId)
	{
		//2
		GUI.DrawTexture(new Rect(0, 0, UnityEngine.Screen.width + 10, UnityEngine.Screen.height + 10), guiRes.images[2]);
		//4
		UnityEngine.Graphics.DrawTexture(guiRes.rects[4], guiRes.images[4],smallClundMaterial);
		//5
		UnityEngine.Graphics.DrawTexture(bigCloudRect, guiRes.images[5],bigClundMaterial);
		//6
		GUI.DrawTexture(guiRes.rects[6], guiRes.images[6]);
		//SWORD
		GUI.DrawTexture(guiRes.rects[7], swordTex[iSwordIndex]);
		//3
		GUI.DrawTexture(new Rect(0, 0, UnityEngine.Screen.width + 10, UnityEngine.Screen.height + 10), guiRes.images[3]);
		
		for(int i=0;i<wordTex.Length;++i)
		{
			// The group clips to its growing width, so the word at the origin appears from its
			// left edge.
			GUI.BeginGroup(groupRect[i]);
			
			GUI.DrawTexture(wordRect[i], wordTex[i]);
			
			GUI.EndGroup();
		}
		
		if (GUI.Button(guiRes.rects[22], "", CommonStyle.closeBtnStyle))
		{
			GUIEvent((int)StoryGUIEventType.PLAY);
		}
	}
	
	public int CurrentClickButton()
	{
		return -1;
	}
	
	public void DrawHintBox(Rect targetposition, bool showme, HintType type)
	{

	}
	#endregion
	
	public GuiData GetGUIData()
	{
		return gdata;
	}
	public void GUIEvent(int eventType)
	{
		// The event type is recorded before the focus and guide checks, so it is set even when the
		// event is then ignored.
		Control.guiManager.currentGUIEventType = eventType;
		
		if (!gdata.isFocus) return;
        if (!Control.myGuideManager.CanTriggerUiEvent(false)) return;

		// Event values below 101 play the button click sound.
		if(eventType < 101)
			Control.audioManager.PlaySound("ui/anjian",0,0);

		switch (eventType)
		{
			case (int)StoryGUIEventType.PLAY:
				// PLAY closes this GUI, marks the game as begun, finishes the scene load and stops
				// the stored sound, in that order.
				Control.guiManager.CloseGUI(gdata.id);
				Control.isHadBeginGame = true;
			
				Control.audioManager.soundVolume = Control.audioManager.soundVolume;
			
				Control.sceneManager.FinishSceneLoad();
				
				Control.audioManager.StopSound(iCurrSoundIndex);

				break;
		}
	}
	
	

	public void SetFoucs(bool ok)
	{
		gdata.isFocus = ok;
	}
	public void SetGUIResourceList()
	{
	}
}
