/*
 * Draws the full-screen main lobby: a background, a left column of optional promotion buttons,
 * right and bottom menu buttons, a fight button and a rendered preview of the player model. Init
 * builds the styles, the model view, the shared badge rectangles and the limited-buy countdown.
 * While the screen has focus, Action animates the pulse scales, the logo glow and the countdown
 * each frame. Draw lays out the buttons and routes clicks through GUIEvent, which opens the
 * matching window. Badge flags are static and outlive any instance, so ModifySystemState can flag
 * a button while the screen is closed, and Draw flashes every flagged button.
 */
using UnityEngine;
using System.Collections.Generic;

public class MainGUI : IGUI, IPropModify
{
    /// <summary>
    /// Length of one limited-buy countdown cycle in seconds: 30 * 60 = 1800.
    /// </summary>
    private const float LIMIT_BUY_TIME = 30 * 60f;

    /// <summary>
    /// Click event ids passed to GUIEvent. Every id defined here is below 101, so each one gets the
    /// click sound there.
    /// </summary>
    private const int EVENT_FIGHT = 1;
    private const int EVENT_FASHION_HEAD = 3;
    private const int EVENT_FASHION_CLOTH = 4;
    private const int EVENT_FASHION_WEAPON = 5;
    private const int EVENT_SKILL = 6;
    private const int EVENT_PET = 7;
    private const int EVENT_RIGHT_LOWER = 8;
    private const int EVENT_RIGHT_MIDDLE = 9;
    private const int EVENT_AWARD = 10;
    private const int EVENT_GIFT_STORE = 11;
    private const int EVENT_DIG = 12;
    private const int EVENT_VIP_GIFT = 13;
    private const int EVENT_TIME_LIMIT_GIFT = 14;
    private const int EVENT_LIMIT_BUY = 15;

    private GUIResource guiRes;

    private GuiData gdata;

    private ModelView modelView;

    private GUIStyle leftBtnStyle;
    private GUIStyle rightBtnStyle;
    private GUIStyle bottomBtnStyle;

    private GUIStyle fightBtnStyle;

    private Vector2 scale;

    /// <summary>
    /// Badge flags and badge rectangles are keyed by EGUIWindow id. InitSystemState fills them once
    /// and they stay for the life of the process, so a state set through ModifySystemState survives
    /// closing and reopening this screen.
    /// </summary>
    private static Dictionary<int, bool> systemState = new Dictionary<int, bool>();
    private static Dictionary<int, Rect> systemRect = new Dictionary<int, Rect>();

    /// <summary>
    /// Model shown in the preview. It is static, assigned by SetModel and destroyed in Close.
    /// </summary>
    public static GameObject player = null;

    /// <summary>
    /// Four slots for the left column. Window resets leftRectIndex each frame and advances it as
    /// optional buttons take slots.
    /// </summary>
    Rect[] leftRect;
    int leftRectIndex;

    /// <summary>
    /// Glow material for the dig button, shared by all instances and created only the first time
    /// Init runs.
    /// </summary>
    static Material logoEffectMat;

    public void Init()
    {
        gdata = new GuiData();
        gdata.isShow = false;
        gdata.id = (int)EGUIWindow.EWdt_MainGUI;

        guiRes = new GUIResource("MainGUI", true, 0, 0, false);
        gdata.width = guiRes.width;
        gdata.height = guiRes.height;
        gdata.x = guiRes.ox;
        gdata.y = guiRes.oy;

        gdata.ForceShowScene = true;
        gdata.isDrawEconomic = true;

        leftBtnStyle = new GUIStyle();
        leftBtnStyle.active.background = guiRes.images[25];
        rightBtnStyle = new GUIStyle();
        rightBtnStyle.active.background = guiRes.images[21];
        bottomBtnStyle = new GUIStyle();
        bottomBtnStyle.active.background = guiRes.images[32];

        fightBtnStyle = new GUIStyle();
        fightBtnStyle.normal.background = guiRes.images[23];
        fightBtnStyle.active.background = guiRes.images[24];

        // The layout rect is relative to the window, so the window origin is added to place the
        // preview in screen coordinates.
        Rect mr = guiRes.rects[42];
        mr.x += gdata.x;
        mr.y += gdata.y;

        modelView = new ModelView(mr, player, 0.5f, 1.5f,
                ViewMode.RenderBufferMode, 0.70f, 1024, 512, 0f);

        // If the player object already exists, it is enlarged by 1.35 and shown at once. Otherwise
        // an asset load is requested that carries this window's id and the same 1.35 size.
        if (PlayerManager.playerGameObject != null)
        {
            Utils.ZoomGameObject(PlayerManager.playerGameObject.transform, 1.35f);
            SetModel(PlayerManager.playerGameObject);
        }
        else
        {
            ModelViewSync data = new ModelViewSync();
            data.strName = PlayerManager.player.strName;
            data.strModelName = PlayerManager.player.strBaseModel;
            data.elements = PlayerManager.player.elements;
            data.iInGUI = gdata.id;
            data.fSize = 1.35f;
            Control.assetManager.SetActorBornAsset(data);
        }

        // Rects 25 and 17 used for these slots are also bases of two badge rectangles in
        // InitSystemState.
        leftRect = new Rect[4];
        leftRect[0] = guiRes.rects[14];
        leftRect[1] = guiRes.rects[15];
        leftRect[2] = guiRes.rects[25];
        leftRect[3] = guiRes.rects[17];
        leftRectIndex = 0;

        scale = new Vector2(1f, 1f);

        limitBuyScale = new Vector2(1f, 1f);
        // The limited-buy pulse pivots on the bottom centre of rects[3], so the button stretches
        // upward from its base.
        limitBuyPivot = new Vector2(guiRes.rects[3].x + guiRes.rects[3].width * 0.5f, guiRes.rects[3].y + guiRes.rects[3].height);

        InitSystemState(guiRes);

        if (logoEffectMat == null)
        {
            // These shader properties are set once; only _LightPos changes over time, in Action.
            logoEffectMat = new Material(Shader.Find("TalraLia/UI Effect/HighLight"));
            logoEffectMat.SetFloat("_LightWidth", 0.5f);
            logoEffectMat.SetFloat("_LightPower", 1.5f);
            logoEffectMat.SetFloat("_LightAngel", -30.2f);
        }

        // Remaining time comes from the seconds elapsed since the static record time, wrapped to
        // the 1800 s cycle. With 2000 s elapsed, 2000 % 1800 = 200, so 1600 s remain; with 0 s
        // elapsed the full 1800 s remain.
        limitBuyTime = Time.time - limitBuyRecordTime;

        limitBuyTime = LIMIT_BUY_TIME - limitBuyTime % LIMIT_BUY_TIME;

        // These are the same three checks that PropModifyEvent reruns when properties change.
        PetManager.CheckAllNeed();

        FashionManagr.CheckAllFashionNeed();

        SkillGUI.CheckAllNeed();
    }

    /// <summary>
    /// Builds each badge rectangle once. rects[2] is the badge placed relative to the button at
    /// rects[26], so its offset (tx, ty) is reused on nine other button positions, with rects[2]'s
    /// size. Later calls return early. All ten entries start unflagged before
    /// RewardManager.CheckAllAwardState runs.
    /// </summary>
    private static void InitSystemState(GUIResource res)
    {
        if (systemRect.Count > 0)
        {
            return;
        }

        systemRect = new Dictionary<int, Rect>();
        systemState = new Dictionary<int, bool>();

        float tx = res.rects[2].x - res.rects[26].x;
        float ty = res.rects[2].y - res.rects[26].y;

        Rect r = res.rects[2];
        r.x = res.rects[25].x + tx;
        r.y = res.rects[25].y + ty;

        systemRect.Add((int)EGUIWindow.Open_LevelGifGui, r);

        r.x = res.rects[17].x + tx;
        r.y = res.rects[17].y + ty;

        systemRect.Add((int)EGUIWindow.EWdt_AwardGUI, r);

        r.x = res.rects[26].x + tx;
        r.y = res.rects[26].y + ty;

        // For the store button, the offset lands exactly on rects[2]'s own position.
        systemRect.Add((int)EGUIWindow.EWdt_StoreGUI_Renewal, r);

        r.x = res.rects[28].x + tx;
        r.y = res.rects[28].y + ty;

        systemRect.Add((int)EGUIWindow.EWdt_SkillGUI, r);

        r.x = res.rects[29].x + tx;
        r.y = res.rects[29].y + ty;

        systemRect.Add((int)EGUIWindow.Open_HorseGui, r);

        r.x = res.rects[30].x + tx;
        r.y = res.rects[30].y + ty;

        systemRect.Add((int)EGUIWindow.EWdt_TaskGUI_Renewal, r);

        r.x = res.rects[31].x + tx;
        r.y = res.rects[31].y + ty;

        systemRect.Add((int)EGUIWindow.EWdt_RoleGUI_Renewal, r);

        r.x = res.rects[19].x + tx;
        r.y = res.rects[19].y + ty;

        systemRect.Add((int)EGUIWindow.EWdt_ActivityGUI, r);

        r.x = res.rects[20].x + tx;
        r.y = res.rects[20].y + ty;

        systemRect.Add((int)EGUIWindow.EWdt_BackpackGUI_Renewal, r);

        r.x = res.rects[21].x + tx;
        r.y = res.rects[21].y + ty;

        systemRect.Add((int)EGUIWindow.EWdt_FriendGUI_Renewal, r);

        foreach (KeyValuePair<int, Rect> kv in systemRect)
        {
            systemState.Add(kv.Key, false);
        }

        RewardManager.CheckAllAwardState();
    }

    /// <summary>
    /// Ids with no badge rectangle are ignored, which covers every id before InitSystemState has
    /// run.
    /// </summary>
    public static void ModifySystemState(int gui_id, bool state)
    {
        if (systemState.ContainsKey(gui_id))
        {
            systemState[gui_id] = state;
        }
    }

    public void Open()
    {
        gdata.isShow = true;

        /* 打开此界面 进入登陆音乐*/
        Control.audioManager.PlayMusic(EMUSIC_TYPE.EMUSIC_LOGIN);
    }

    /// <summary>
    /// Frees the layout resources, the preview and the static preview model. gdata becomes null,
    /// which stops Action and Draw from doing anything afterwards.
    /// </summary>
    public void Close()
    {
        if (guiRes != null)
        {
            guiRes.Free();
            guiRes = null;
        }

        gdata = null;

        modelView.Free();

        Object.Destroy(player);
    }

    public void Action()
    {
        if (gdata != null && gdata.isFocus)
        {
            modelView.Update();

            // Pulses from 1 to 1.5 with a 1.5 s period. At t = 0 the value is 1; at t = 0.75 s,
            // cos(π) = -1 gives 1.5.
            scale.x = scale.y = 1f + 0.25f * (1f - Mathf.Cos(Time.time / 1.5f * 2f * Mathf.PI));

            logoEffectMat.SetFloat("_LightPos", Time.time * 0.5f);

            // Only the y scale pulses, so the limited-buy button stretches vertically from its
            // bottom pivot.
            limitBuyScale.y = 1f + 0.25f * (1f - Mathf.Cos(Time.time / 1.5f * 2f * Mathf.PI));

            // The countdown restarts at the full 1800 s once it reaches zero.
            limitBuyTime -= Time.deltaTime;

            if (limitBuyTime <= 0)
            {
                limitBuyTime = LIMIT_BUY_TIME;
            }
        }
    }

    public void Draw()
    {
        if (gdata != null)
        {
            if (!gdata.isShow)
            {
                return;
            }

            // The group is 10 px larger than the screen, matching the background size drawn in
            // Window.
            GUI.BeginGroup(new Rect(0, 0, Screen.width + 10, Screen.height + 10));

            Window(gdata.id);

            GUI.EndGroup();
        }
    }

    private void Window(int windowID)
    {
        GUI.DrawTexture(new Rect(0, 0, Screen.width + 10, Screen.height + 10), guiRes.images[1]);

        // Optional buttons advance leftRectIndex, so later buttons shift into earlier slots. With
        // no time-limit gift but a VIP gift available, VIP takes slot 0, dig takes slot 1 and the
        // gift store takes slot 2. With both optional buttons shown, the gift store uses slot 3,
        // the last of the four.
        leftRectIndex = 0;
        if (StoreManager.timeLimitGift.Count > 0)
        {
            Graphics.DrawScaleTexture(leftRect[leftRectIndex], scale, guiRes.images[14]);

            if (GUI.Button(leftRect[leftRectIndex], string.Empty, leftBtnStyle))
            {
                GUIEvent(EVENT_TIME_LIMIT_GIFT);
            }

            leftRectIndex++;
        }

        if (StoreManager.ExistTimeLimitBuyStore)
        {
            // The pivot scale is built on an identity matrix and then combined after the current
            // matrix, so scaling happens in the button's own coordinates. The saved matrix is
            // restored after the button, so later widgets are not scaled.
            Matrix4x4 m = GUI.matrix;
            GUI.matrix = Matrix4x4.identity;
            GUIUtility.ScaleAroundPivot(limitBuyScale, limitBuyPivot);
            GUI.matrix = m * GUI.matrix;

            GUI.DrawTexture(guiRes.rects[3], guiRes.images[3]);

            if (GUI.Button(guiRes.rects[3], string.Empty, leftBtnStyle))
            {
                GUIEvent(EVENT_LIMIT_BUY);
            }

            GUI.matrix = m;

            // The countdown label is drawn after the matrix restore, so it does not pulse.
            GUI.Label(guiRes.rects[10], Utils.GetTimeFormat(limitBuyTime, 2), CommonText.str20middleStyles[(int)eTextColor.eTextColor_NewHand]);
        }

        // VIP礼包
        if (StoreManager.vipStoreData != null && (StoreManager.vipStoreData.iMaxBuyTime == -1 || StoreManager.vipStoreData.iHadBuyTime < StoreManager.vipStoreData.iMaxBuyTime))
        {
            // Reached when vipStoreData exists and its maximum buy count is either -1 (no limit)
            // or still above the bought count.
            Graphics.DrawShockTexture(leftRect[leftRectIndex], guiRes.images[15], 1.5f, 10f);

            if (GUI.Button(leftRect[leftRectIndex], string.Empty, leftBtnStyle))
            {
                GUIEvent(EVENT_VIP_GIFT);
            }

            leftRectIndex++;
        }

        // The dig button is always shown and uses the glow material, whose _LightPos Action
        // advances.
        UnityEngine.Graphics.DrawTexture(leftRect[leftRectIndex], guiRes.images[16], logoEffectMat);

        if (GUI.Button(leftRect[leftRectIndex], string.Empty, leftBtnStyle))
        {
            GUIEvent(EVENT_DIG);
        }

        leftRectIndex++;


        // The gift store is the last left button, so the index is not advanced after it.
        GUI.DrawTexture(leftRect[leftRectIndex], guiRes.images[17]);

        if (GUI.Button(leftRect[leftRectIndex], string.Empty, leftBtnStyle))
        {
            GUIEvent(EVENT_GIFT_STORE);
        }

        GUI.DrawTexture(guiRes.rects[19], guiRes.images[19]);

        if (GUI.Button(guiRes.rects[19], string.Empty, rightBtnStyle))
        {
            GUIEvent(EVENT_AWARD);
        }

        GUI.DrawTexture(guiRes.rects[20], guiRes.images[20]);

        if (GUI.Button(guiRes.rects[20], string.Empty, rightBtnStyle))
        {
            GUIEvent(EVENT_RIGHT_MIDDLE);
        }

        GUI.DrawTexture(guiRes.rects[22], guiRes.images[22]);

        if (GUI.Button(guiRes.rects[22], string.Empty, rightBtnStyle))
        {
            GUIEvent(EVENT_RIGHT_LOWER);
        }

        GUI.DrawTexture(guiRes.rects[27], guiRes.images[27]);

        GUI.DrawTexture(guiRes.rects[26], guiRes.images[26]);

        if (GUI.Button(guiRes.rects[26], string.Empty, bottomBtnStyle))
        {
            GUIEvent(EVENT_PET);
        }

        GUI.DrawTexture(guiRes.rects[28], guiRes.images[28]);

        if (GUI.Button(guiRes.rects[28], string.Empty, bottomBtnStyle))
        {
            GUIEvent(EVENT_SKILL);
        }

        GUI.DrawTexture(guiRes.rects[29], guiRes.images[29]);

        if (GUI.Button(guiRes.rects[29], string.Empty, bottomBtnStyle))
        {
            GUIEvent(EVENT_FASHION_WEAPON);
        }

        GUI.DrawTexture(guiRes.rects[30], guiRes.images[30]);

        if (GUI.Button(guiRes.rects[30], string.Empty, bottomBtnStyle))
        {
            GUIEvent(EVENT_FASHION_CLOTH);
        }

        GUI.DrawTexture(guiRes.rects[31], guiRes.images[31]);

        if (GUI.Button(guiRes.rects[31], string.Empty, bottomBtnStyle))
        {
            GUIEvent(EVENT_FASHION_HEAD);
        }

        // The fight button draws through the normal and active textures of fightBtnStyle, so it
        // needs no separate DrawTexture.
        if (GUI.Button(guiRes.rects[23], string.Empty, fightBtnStyle))
        {
            GUIEvent(EVENT_FIGHT);
        }


        // The flashing overlay for each flagged badge is drawn after all buttons, so it sits on
        // top of them.
        foreach (KeyValuePair<int, bool> kv in systemState)
        {
            if (kv.Value)
            {
                Graphics.DrawFlashTexture(systemRect[kv.Key], guiRes.images[2]);
            }
        }

        // The preview appears only once the model view has a render target.
        if (modelView.RenderTarget)
        {
            GUI.DrawTexture(guiRes.rects[ 42 ], modelView.RenderTarget);
        }

    }

    /// <summary>
    /// Stores the model in the static field so Close can destroy it. It is shown with the same 0.5
    /// and 1.5 parameters used when the view was created.
    /// </summary>
    public void SetModel(GameObject model)
    {
        player = model;
        modelView.SetModel(player, 0.5f, 1.5f, 0f);
    }

    /// <summary>
    /// Clicks are ignored unless this screen has focus, input is enabled and the guide manager
    /// allows UI events. Otherwise the click sound plays and the matching window opens.
    /// </summary>
    public void GUIEvent(int eventType)
    {
        if (!gdata.isFocus) return;

        if (!Control.inputManager.GetState())
            return;

        if (!Control.myGuideManager.CanTriggerUiEvent(false))
            return;

        if (eventType < 101)
        {
            Control.audioManager.PlaySound("ui/anjian", 0f, 0f);
        }

        switch (eventType)
        {
            case EVENT_FIGHT:
                Control.guiManager.OpenGUI(new ChooseFubenGUI(-1, -1));
                break;
            case EVENT_FASHION_HEAD:
                Control.guiManager.OpenGUI(new FashionGUI(EFashionType.EHead, false));
                break;

            case EVENT_FASHION_CLOTH:

                Control.guiManager.OpenGUI(new FashionGUI(EFashionType.ECloth, false));
                break;

            case EVENT_FASHION_WEAPON:
                Control.guiManager.OpenGUI(new FashionGUI(EFashionType.EWeapon, false));
                break;
            case EVENT_SKILL:
                Control.guiManager.OpenGUI(new SkillGUI());
                break;

            case EVENT_PET:
                Control.guiManager.OpenGUI(new PetGUI(false));
                break;

            // The lower and middle right buttons both open the same 2 s TipsInfoGUI with identical
            // text.
            case EVENT_RIGHT_LOWER:
                Control.guiManager.OpenGUI(new TipsInfoGUI(2f, S._("暂未开放,敬请期待!"), false, null));
                break;
            case EVENT_RIGHT_MIDDLE:
                Control.guiManager.OpenGUI(new TipsInfoGUI(2f, S._("暂未开放,敬请期待!"), false, null));
                break;
            case EVENT_AWARD:
                Control.guiManager.OpenGUI(new AwardGUI());
                break;
            case EVENT_GIFT_STORE:
                Control.guiManager.OpenGUI(new StoreGUI(EStoreType.EGift));
                break;
            case EVENT_DIG:
                {
                    Control.guiManager.OpenGUI(new DigGUI());
                    break;
                }
            case EVENT_VIP_GIFT:
                {
                    // VIP and time-limit gifts both go through StoreManager.OpenGiftGUI with this
                    // screen's name. The time-limit case passes -1 in place of VIP_GIFT.
                    StoreManager.OpenGiftGUI(GUIDef.GetGuiNameById(gdata.id), StoreManager.VIP_GIFT, false, null, null);
                    break;
                }
            case EVENT_TIME_LIMIT_GIFT:
                {
                    StoreManager.OpenGiftGUI(GUIDef.GetGuiNameById(gdata.id), -1, false, null, null);
                    break;
                }
            case EVENT_LIMIT_BUY:
                Control.guiManager.OpenGUI(new LGiftGUI());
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
    /// Static reference time for the limited-buy cycle, taken when the class's static fields
    /// initialise. Every MainGUI instance therefore derives the same countdown phase from it.
    /// </summary>
    private static float limitBuyRecordTime = Time.time;

    Vector2 limitBuyPivot;
    Vector2 limitBuyScale;

    /// <summary>
    /// Seconds left in the current cycle, computed in Init and decremented in Action.
    /// </summary>
    float limitBuyTime;

    /// <summary>
    /// Reruns the pet, fashion and skill checks when a prop changes.
    /// </summary>
    public void PropModifyEvent()
    {
        PetManager.CheckAllNeed();

        FashionManagr.CheckAllFashionNeed();

        SkillGUI.CheckAllNeed();
    }
}
