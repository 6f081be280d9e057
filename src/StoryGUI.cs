/*
 * Plays a full-screen story sequence. After a 1.5-second delay, Action reveals eleven word images
 * one after another by growing the height of a clipping group over each, and starts a sound for
 * some of them. Meanwhile the sword image cycles through three frames, and two cloud layers are
 * drawn through their own materials. Five seconds after the last image is fully shown, the window
 * closes itself; the close button closes it at once. Closing through GUIEvent marks the game as
 * begun, finishes the scene load and stops the last word sound.
 */
using UnityEngine;

public class StoryGUI : IGUI
{
    /// <summary>
    /// Words are revealed at this multiple of rects[21].height per second; sword frames advance
    /// once per second; the auto-close delay is in seconds.
    /// </summary>
    private const float WORD_SPEED = 2.5f;
    private const float SWORD_SPEED = 1.0f;
    private const float AUTO_CLOSE_TIME = 5.0f;
    private const int SWORD_TEX_COUNT = 3;
    private GuiData gdata;
    private GUIResource guiRes;

    private Rect[] groupRect;
    private Rect[] wordRect;
    private string[] wordAudioRect;
    private Texture2D[] wordTex;
    private int iWordIndex;
    private float fWordStart;
    public Rect bigCloudRect;
    private Rect smallCloudRect;

    private Texture2D[] swordTex;
    private int iSwordIndex;
    private float fSwordInter;
    /// <summary>
    /// Negative means no countdown is running. It is set to AUTO_CLOSE_TIME after the last word and
    /// clamped to 0 when it fires, so GUIEvent(0) is sent only once.
    /// </summary>
    private float fToCloseTime = -1.0f;

    private Material bigClundMaterial;
    private Material smallClundMaterial;
    public StoryGUI()
    {
    }
    private int iCurrSoundIndex;
    public void Init()
    {
        gdata = new GuiData();
        gdata.isShow = false;
        gdata.id = (int)EGUIWindow.StoryGUI;

        guiRes = new GUIResource("StoryGUI", true, 0, 0, false);
        gdata.width = guiRes.width;
        gdata.height = guiRes.height;
        gdata.x = (int)guiRes.ox;
        gdata.y = (int)guiRes.oy;
        gdata.ForceShowScene = true;

        // Each group rect is the clip window whose height grows; the matching word rect keeps the
        // full height as the reveal target.
        groupRect = new Rect[11]; //飞入的一次显示
        groupRect[0] = guiRes.rects[10];
        groupRect[1] = guiRes.rects[11];
        groupRect[2] = guiRes.rects[12];
        groupRect[3] = guiRes.rects[13];
        groupRect[4] = guiRes.rects[14];
        groupRect[5] = guiRes.rects[15];
        groupRect[6] = guiRes.rects[16];
        groupRect[7] = guiRes.rects[17];
        groupRect[8] = guiRes.rects[18];
        groupRect[9] = guiRes.rects[19];
        groupRect[10] = guiRes.rects[20];

        wordRect = new Rect[11]; //装载文字
        wordRect[0] = guiRes.rects[10];
        wordRect[1] = guiRes.rects[11];
        wordRect[2] = guiRes.rects[12];
        wordRect[3] = guiRes.rects[13];
        wordRect[4] = guiRes.rects[14];
        wordRect[5] = guiRes.rects[15];
        wordRect[6] = guiRes.rects[16];
        wordRect[7] = guiRes.rects[17];
        wordRect[8] = guiRes.rects[18];
        wordRect[9] = guiRes.rects[19];
        wordRect[10] = guiRes.rects[20];

        // Sound names per word; an empty entry plays nothing when that word starts.
        wordAudioRect = new string[11]; //文字动效的声音。
        wordAudioRect[0] = "piantou1";
        wordAudioRect[1] = string.Empty;
        wordAudioRect[2] = "piantou2";
        wordAudioRect[3] = string.Empty;
        wordAudioRect[4] = string.Empty;
        wordAudioRect[5] = string.Empty;
        wordAudioRect[6] = string.Empty;
        wordAudioRect[7] = string.Empty;
        wordAudioRect[8] = "piantou3";
        wordAudioRect[9] = string.Empty;
        wordAudioRect[10] = string.Empty;

        //开始文字部分的初始化
        for (int i = 0; i < groupRect.Length; i++)
        {
            // Zero height hides every word at the start. Zeroing the word rect's x and y puts each
            // image at its group's origin, since drawing inside GUI.BeginGroup is relative to the
            // group.
            groupRect[i].height = 0;
            wordRect[i].x = 0;
            wordRect[i].y = 0;
        }

        wordTex = new Texture2D[11]; //设置文字显示贴图
        wordTex[0] = guiRes.images[10];
        wordTex[1] = guiRes.images[11];
        wordTex[2] = guiRes.images[12];
        wordTex[3] = guiRes.images[13];
        wordTex[4] = guiRes.images[14];
        wordTex[5] = guiRes.images[15];
        wordTex[6] = guiRes.images[16];
        wordTex[7] = guiRes.images[17];
        wordTex[8] = guiRes.images[18];
        wordTex[9] = guiRes.images[19];
        wordTex[10] = guiRes.images[20];

        swordTex = new Texture2D[SWORD_TEX_COUNT];
        swordTex[0] = guiRes.images[7];
        swordTex[1] = guiRes.images[8];
        swordTex[2] = guiRes.images[9];

        iSwordIndex = 0;
        // -1 means no word has started yet; Action moves to 0 once fWordStart runs out.
        iWordIndex = -1;
        fWordStart = 1.5f;

        bigCloudRect = guiRes.rects[5];
        bigCloudRect.width = Screen.width;
        // Both clouds use the same shader with different _Speed vectors; Free destroys these
        // materials.
        bigClundMaterial = new Material(Shader.Find("TalraLia/UI Effect/Repeat"));
        bigClundMaterial.SetVector("_Speed", new Vector3(0.25f, 0, 1));

        smallClundMaterial = new Material(Shader.Find("TalraLia/UI Effect/Repeat"));
        smallClundMaterial.SetVector("_Speed", new Vector3(-0.1f, 0, 1));
    }

    void Free()
    {
        Object.Destroy(bigClundMaterial);
        Object.Destroy(smallClundMaterial);
    }

    #region 流程相关的代码

    public void Open()
    {
        gdata.isShow = true;
        Control.sceneManager.SetBgMusic();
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
        //检测流程
        if (gdata != null && gdata.isShow)
        {
            if (fWordStart > 0)
            {
                fWordStart -= Time.deltaTime;
            }
            else
            {
                // Once iWordIndex reaches the word count, growth stops.
                if (iWordIndex < wordRect.Length)
                {
                    if (iWordIndex == -1)
                    {
                        WordIndexAdd();
                    }
                    else
                    {
                        // Growth per frame is rects[21].height * deltaTime * 2.5. With a height of
                        // 40 that is 100 pixels per second, so a 50-pixel word is fully shown
                        // after half a second and the next one starts.
                        groupRect[iWordIndex].height += guiRes.rects[21].height * Time.deltaTime * WORD_SPEED;

                        if (groupRect[iWordIndex].height >= wordRect[iWordIndex].height)
                        {
                            WordIndexAdd();
                        }
                    }
                }
            }

            fSwordInter += Time.deltaTime * SWORD_SPEED;
            // The frame is the whole part of the elapsed value modulo 3: at 4.3 it is 4 % 3 = 1.
            iSwordIndex = (int)fSwordInter % SWORD_TEX_COUNT;

            if (fToCloseTime > 0)
            {
                fToCloseTime -= Time.deltaTime;

                if (fToCloseTime <= 0)
                {
                    fToCloseTime = 0;
                    GUIEvent(0);
                }
            }
        }
    }

    void WordIndexAdd()
    {
        iWordIndex++;

        // Moving past the last word starts the close countdown instead of playing a sound.
        if (iWordIndex == wordRect.Length)
        {
            fToCloseTime = AUTO_CLOSE_TIME;
        }
        else
        {
            if (wordAudioRect[iWordIndex] != string.Empty)
                iCurrSoundIndex = Control.audioManager.PlaySound(wordAudioRect[iWordIndex]);
        }
    }

    #endregion 流程相关的代码

    #region 显示相关的代码

    public void Draw()
    {
        //不显示的情况考虑
        if (gdata.isShow)
        {
            // The group and the full-screen layers extend 10 pixels past the screen edges.
            GUI.BeginGroup(new Rect(0, 0, Screen.width + 10, Screen.height + 10));
            Window(gdata.id);
            GUI.EndGroup();
        }
    }

    void Window(int windowId)
    {
        GUI.DrawTexture(new Rect(0, 0, Screen.width + 10, Screen.height + 10), guiRes.images[2]);
        // The clouds use Graphics.DrawTexture so that their materials apply.
        Graphics.DrawTexture(guiRes.rects[4], guiRes.images[4], smallClundMaterial);
        Graphics.DrawTexture(bigCloudRect, guiRes.images[5], bigClundMaterial);
        GUI.DrawTexture(guiRes.rects[6], guiRes.images[6]);
        GUI.DrawTexture(guiRes.rects[7], swordTex[iSwordIndex]);
        GUI.DrawTexture(new Rect(0, 0, Screen.width + 10, Screen.height + 10), guiRes.images[3]);

        // Each word is drawn inside its growing group, so only its revealed top part shows.
        for (int i = 0; i < wordTex.Length; i++)
        {
            GUI.BeginGroup(groupRect[i]);
            GUI.DrawTexture(wordRect[i], wordTex[i]);
            GUI.EndGroup();
        }

        if (GUI.Button(guiRes.rects[22], "", CommonStyle.closeBtnStyle))
        {
            GUIEvent(0);
        }
    }

    #endregion 显示相关的代码

    public int CurrentClickButton() { return -1; }

    public void DrawHintBox(Rect targetposition,
    bool showme, HintType type) { }

    public GuiData GetGUIData() { return gdata; }


    public void GUIEvent(int eventType)
    {
        Control.guiManager.currentGUIEventType = eventType;
        // An unfocused window ignores every event, including the auto-close.
        if (!gdata.isFocus)
        {
            return;
        }
        if (!Control.myGuideManager.CanTriggerUiEvent())
        {
            return;
        }
        // Only event types below 101 play the click sound.
        if (eventType < 101)
            Control.audioManager.PlaySound("ui/anjian");

        switch (eventType)
        {
            case 0:
                {
                    Control.guiManager.CloseGUI(gdata.id);
                    Control.isHadBeginGame = true;
                    Control.audioManager.soundVolume = Control.audioManager.soundVolume;
                    Control.sceneManager.FinishSceneLoad();

                    // Stops the sound last started by WordIndexAdd, which may still be playing.
                    Control.audioManager.StopSound(iCurrSoundIndex);
                }
                break;
        }
    }

    public void SetFoucs(bool ok) { gdata.isFocus = ok; }

    public void SetGUIResourceList()
    {
    }
}
