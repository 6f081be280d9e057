/*
 * Shows the result window after a stage ends, in one of two modes chosen by the constructor flag:
 * on success it grants and lists the first-clear, completion, random-drop and clicked-box rewards
 * with the conditions and experience bar, and on failure it draws a background and leaves after a
 * countdown. Init must run before Action, Draw or GUIEvent, because it builds gdata, the layout
 * resource and the four slides that those methods read. Rewards are granted only inside Init; Draw
 * just renders them and turns clicks into GUIEvent calls. A clicked reward cell is stored in
 * clickAward and raised as event 2, which opens its info window, and Close frees the layout and
 * every icon list loaded in Init.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class CompleteFubenGUI : IGUI
{
    public const int MAX_CONDITION = 3;

    private GUIResource guiRes;
    private GuiData gdata;
    private Scene clickScene;
    private float fStarWidth;
    Slide completeSlide;
    Slide dropSlide;
    Slide firstSlide;
    Slide boxDropSlide;
    EFirstAwardState firstAwardState;
    List<Props> firstAwards;                    // 首通奖励
    List<Props> completeAwards;                    // 完成奖励
    /// <summary>
    /// Set by a draw method right before GUIEvent(2), which reads it in the same frame to build the
    /// info window.
    /// </summary>
    Props clickAward;
    int clickOpenBox;
    Rect[] conditionIconRect;
    Rect[] conditionLabelRect;
    Rect[] conditionLabelBgRect;
    /// <summary>
    /// Chooses the layout for the whole lifetime: true draws the reward screen and updates slides,
    /// false draws only a background and counts down to exit.
    /// </summary>
    bool isFinish;
    /// <summary>
    /// Filled part of the experience bar, sized once in Init; Window clips the full bar texture to
    /// it.
    /// </summary>
    Rect expRect;
    /// <summary>
    /// Seconds left before a failed result exits, decreased by Time.deltaTime in Action.
    /// </summary>
    float fExitTime;
    /// <summary>
    /// Stays null on failure, so DrawBoxDropRewardInfo and FreeAwardIcon skip it; on success it is
    /// a list that may be empty.
    /// </summary>
    List<Props> boxDrop;
    public CompleteFubenGUI(bool finish)
    {
       
        isFinish = finish;
    }
    /// <summary>
    /// Builds the window data and slides, then, on success only, fetches, loads icons for and
    /// grants every reward list and sizes each slide to its content.
    /// </summary>
    public void Init()
    {

        gdata = new GuiData();
        gdata.isShow = false;
        // This id is what GUIEvent passes to CloseGUI and GetGuiNameById, so it must match the
        // registered window id.
        gdata.id = 53;
        guiRes = new GUIResource("CompleteFubenGUI");
        gdata.width = guiRes.width;
        gdata.height = guiRes.height;
        gdata.x = guiRes.ox;
        gdata.y = guiRes.oy;
        gdata.isShowBlack = true;
        // Each slide scrolls one reward row; its rect is the clipping group that the matching draw
        // method opens with BeginGroup.
        completeSlide = new Slide(guiRes.rects[80], Control.inputManager, -1, SlideType.LeftRight, 1000);
        firstSlide = new Slide(guiRes.rects[82], Control.inputManager, -1, SlideType.LeftRight, 1000);
        dropSlide = new Slide(guiRes.rects[84], Control.inputManager, -1, SlideType.LeftRight, 1000);
		boxDropSlide = new Slide(guiRes.rects[64], Control.inputManager, -1, SlideType.LeftRight, 1000);

        if (isFinish)
        {
            // Fills firstAwardState and both reward lists through ref parameters; either list can
            // come back null, and each later use checks for that.
            Control.sceneManager.CalcCompleteReward(ref firstAwardState, ref firstAwards, ref completeAwards);
            
            //首通
            LoadAwardIcon(firstAwards);
            // First-clear rewards are granted only in the ECanget state (a first clear with all
            // three conditions met). In any other state they are still listed but not given.
            if (firstAwardState == EFirstAwardState.ECanget )
            {
                HandleGetAward(firstAwards, PlayerManager.currRecord.doubleDrop);
            }
            // Scroll length is cell count times cell width, e.g. 5 awards with a 100-wide cell
            // give a MaxLength of 500.
            if (firstAwards != null)
                firstSlide.MaxLength = firstAwards.Count * guiRes.rects[81].width;

            //完成
            LoadAwardIcon(completeAwards);
            // Completion rewards are granted in every success case, twice each when the record has
            // double drop set.
            HandleGetAward(completeAwards, PlayerManager.currRecord.doubleDrop);
            if (completeAwards != null)
                completeSlide.MaxLength = completeAwards.Count * guiRes.rects[81].width;

            // Random drops and box rewards call HandleGetAward without the flag, so double drop
            // never repeats them.
            LoadAwardIcon(Control.sceneManager.DropProps);
            HandleGetAward(Control.sceneManager.DropProps);
            if (Control.sceneManager.DropProps != null)
                dropSlide.MaxLength = Control.sceneManager.DropProps.Count * guiRes.rects[81].width;
            //宝箱掉落

            boxDrop = new List<Props>();
            // Fills the list through ref; the slide length and grant are set only when it holds at
            // least one prop.
            ClickBoxGUI.Instance.GetClickBoxAward(ref boxDrop);
            if (boxDrop.Count > 0)
            {
                LoadAwardIcon(boxDrop);
                HandleGetAward(boxDrop);
                boxDropSlide.MaxLength = boxDrop.Count * guiRes.rects[81].width;
                
            }

        }

        // Three slots, one per condition row; DrawConditions stops at this array's length, so any
        // fourth condition is never shown.
        conditionIconRect = new Rect[3];
        conditionLabelRect = new Rect[3];

        conditionIconRect[0] = guiRes.rects[4];
        conditionIconRect[1] = guiRes.rects[5];
        conditionIconRect[2] = guiRes.rects[6];
        conditionLabelRect[0] = guiRes.rects[10];
        conditionLabelRect[1] = guiRes.rects[11];
        conditionLabelRect[2] = guiRes.rects[12];

        conditionLabelBgRect = new Rect[3];
        conditionLabelBgRect[0] = guiRes.rects[7];
        conditionLabelBgRect[1] = guiRes.rects[8];
        conditionLabelBgRect[2] = guiRes.rects[9];

        // Used only in the failure mode, giving four seconds before leaving.
        fExitTime = 4;
        // Width is the bar width scaled by the experience fraction, e.g. 200 × 30 / 120 = 50, so a
        // quarter of the bar shows as filled.
        expRect = new Rect(guiRes.rects[14].x, guiRes.rects[14].y, guiRes.rects[14].width * PlayerManager.player.CurExperience / PlayerManager.player.UpdateExperience, guiRes.rects[14].height);
        // Any running AI control is ended as soon as the result window is set up.
        if (PlayerManager.playerState.IsAiControl)
            PlayerManager.playerState.EndAiControl();
    }

    /// <summary>
    /// 给道具
    /// </summary>
    /// <param name="allAwardShows"></param>
    private void HandleGetAward(List<Props> allAwardShows, bool double_get = false)
    {
        // A null list is ignored, so callers may pass lists that CalcCompleteReward left unset.
        if (allAwardShows == null)
            return;
        // With doubling on, HandleGetProps runs twice for each prop, so every item is received two
        // times.
        if (double_get)
        {
            for (int i = 0; i < allAwardShows.Count; i++)
            {
                PropsManager.HandleGetProps(allAwardShows[i]);
                PropsManager.HandleGetProps(allAwardShows[i]);
            }
        }
        else
        {
            for (int i = 0; i < allAwardShows.Count; i++)
            {
                PropsManager.HandleGetProps(allAwardShows[i]);
            }
        }

    }

    /// <summary>
    /// 加载奖励的图片
    /// </summary>
    /// <param name="allAwardShows"></param>
    private void LoadAwardIcon(List<Props> allAwardShows)
    {
        if (allAwardShows == null)
            return;
        // Icons are loaded up front in Init so the draw methods can read each prop's icon every
        // frame.
        for (int i = 0; i < allAwardShows.Count; i++)
        {
            allAwardShows[i].LoadIcon();
        }
    }

    /// <summary>
    /// Counterpart of LoadAwardIcon: calls LoadIcon(true) on each prop of a list; null lists are
    /// skipped.
    /// </summary>
    private void FreeAwardIcon(List<Props> allAwardShows)
    {
        if (allAwardShows == null)
            return;
        for (int i = 0; i < allAwardShows.Count; i++)
        {
            allAwardShows[i].LoadIcon(true);
        }
    }

    /// <summary>
    /// Only shows the window; Init must already have built gdata.
    /// </summary>
    public void Open()
    {
        gdata.isShow = true;
        
    }

    public void Close()
    {
        // The layout is freed once and the field cleared, so a second Close skips it.
        if (guiRes != null)
        {
            guiRes.Free();
            guiRes = null;
        }
        // Clearing gdata makes Action and Draw do nothing from here on, as both check it for null.
        gdata = null;
        // Releases the same four lists Init loaded; on failure they are null and are skipped.
        FreeAwardIcon(completeAwards);
        FreeAwardIcon(Control.sceneManager.DropProps);
        FreeAwardIcon(firstAwards);
        FreeAwardIcon(boxDrop);
    }

    public void Action()
    {
        // Nothing happens while the window has no focus, which also pauses the exit countdown.
        if (gdata != null && gdata.isFocus)
        {
            if (!isFinish)//失败了自动退出
            {
                // Once the timer reaches zero GUIEvent(0) is sent every frame until it goes
                // through: disabled input or a guide may hold it back.
                if (fExitTime > 0)
                {
                    fExitTime -= Time.deltaTime;
                }
                if (fExitTime <= 0)
                {
                    GUIEvent(0);//退出
                }
            }
            else
            {
                // Sliding is enabled only when there are more rewards than the visible cells: more
                // than 2 first-clear or completion rewards, or more than 4 drops or box rewards.
                if (firstAwards != null && firstAwards.Count > 2)
                {
                    firstSlide.Update();
                }

                if (Control.sceneManager.DropProps != null && Control.sceneManager.DropProps.Count > 4)
                {
                    dropSlide.Update();
                }

                if (completeAwards != null && completeAwards.Count > 2)
                {
                    completeSlide.Update();
                }

                if (boxDrop != null && boxDrop.Count > 4)
                {
                    boxDropSlide.Update();
                }
            }
        }
    }

    //绘制
    public void Draw()
    {
        // All drawing runs inside one group placed at the window origin, so every layout rect is
        // relative to the window.
        if (gdata != null && gdata.isShow)
        {
            GUI.BeginGroup(new Rect(gdata.x, gdata.y, gdata.width, gdata.height));
            Window(gdata.id);
            GUI.EndGroup();
        }
    }

    //窗口
    private void Window(int windowID)
    {
        // Success layout: background and titles first, then condition rows, the four reward rows,
        // the experience bar and the buttons.
        if (isFinish)
        {
            GUI.DrawTexture(guiRes.rects[2], guiRes.images[2]); //背景

            GUI.Label(guiRes.rects[24], S._("随机掉落："), CommonText.str20leftStyles[0]);
            GUI.Label(guiRes.rects[18], S._("通关奖励："), CommonText.str20leftStyles[0]);
            GUI.Label(guiRes.rects[66], S._("奖励："), CommonText.str20leftStyles[0]);
            GUI.DrawTexture(guiRes.rects[73], guiRes.images[73]);
			GUI.DrawTexture(guiRes.rects[78], guiRes.images[73]);
			GUI.DrawTexture(guiRes.rects[89], guiRes.images[73]);
            GUI.DrawTexture(guiRes.rects[3], guiRes.images[3]);

            DrawConditions(Control.sceneManager.CurrCondition);
			
            // Drops are taken from the scene manager each frame rather than from a copy made in
            // Init.
            DrawDropRewardInfo(Control.sceneManager.DropProps);
            DrawBoxDropRewardInfo();
            DrawFirstRewardInfo();
            DrawCompleteRewardInfo();

            //经验
            GUI.DrawTexture(guiRes.rects[13], guiRes.images[13]);
            // Clipping the group to expRect lets the full-width bar texture show only its filled
            // fraction.
            GUI.BeginGroup(expRect);
            GUI.DrawTexture(new Rect(0, 0, guiRes.rects[14].width, guiRes.rects[14].height), guiRes.images[14]);
            GUI.EndGroup();
            GUI.Label(guiRes.rects[15], string.Format("Lv.{0}", PlayerManager.player.Level), CommonText.str20middleStyles[0]);
            GUI.Label(guiRes.rects[17], string.Format("{0}/{1}", PlayerManager.player.CurExperience, PlayerManager.player.UpdateExperience), CommonText.str18middleStyles[0]);

            // The double-reward button is hidden once the record already has double drop; pressing
            // it raises event 1.
            if (!PlayerManager.currRecord.doubleDrop)
            {
                if (GUI.Button(guiRes.rects[52], S._("双倍\n奖励"), CommonStyle.blueCircleBtnStyle))
                {
                    GUIEvent(1);
                }
            }
           
            //button
            if (GUI.Button(guiRes.rects[61], S._("确  定"), CommonStyle.orangeSquareBtnStyle))
            {
                // The confirm button raises event 0, the same exit that the failure countdown
                // raises.
                GUIEvent(0);
            }
			

        }
        else
        {
            // Failure layout draws only its background; leaving is driven by the countdown in
            // Action.
            GUI.DrawTexture(guiRes.rects[62], guiRes.images[62]); //背景
        }

    }



    //绘制完成的条件
    void DrawConditions(ComponentEngine.BaseCondition[] confidions)
    {
        // With no conditions, all three icons are drawn gray from the done icon with empty label
        // backgrounds and no text.
        if (confidions == null || confidions.Length < 1)
        {
            Graphics.DrawGrayTexture(guiRes.rects[4], guiRes.images[4]);
            Graphics.DrawGrayTexture(guiRes.rects[5], guiRes.images[4]);
            Graphics.DrawGrayTexture(guiRes.rects[6], guiRes.images[4]);
            GUI.DrawTexture(guiRes.rects[7], guiRes.images[7]);
            GUI.DrawTexture(guiRes.rects[8], guiRes.images[7]);
            GUI.DrawTexture(guiRes.rects[9], guiRes.images[7]);
            return;
        }

        // Done conditions use image 4 and unfinished ones image 6; the label shows each
        // condition's strComplete text.
        for (int i = 0; i < confidions.Length; i++)
        {
            if (i >= conditionIconRect.Length)
                break;
            if (confidions[i].IsDone)
            {
                GUI.DrawTexture(conditionIconRect[i], guiRes.images[4]);
            }
            else
            {
                GUI.DrawTexture(conditionIconRect[i], guiRes.images[6]);
            }
            GUI.DrawTexture(conditionLabelBgRect[i], guiRes.images[7]);
            GUI.Label(conditionLabelRect[i], confidions[i].strComplete, CommonText.str20middleStyles[0]);
        }
    }

    /// <summary>
    /// Draws the first-clear row in its sliding group: state ECannotget overlays image 58 on each
    /// cell, every other state overlays image 57, and double drop adds an X2 label.
    /// </summary>
    private void DrawFirstRewardInfo()
    {
        if (firstAwards == null)
            return;
        // Start offset combines the slide's scroll position with the first cell origin; each cell
        // then moves right by the rects[83] width, e.g. 100 per cell puts the third at offset
        // +200.
        Vector2 loc = new Vector2(firstSlide.CurrSlidePos - guiRes.rects[83].x, -guiRes.rects[83].y);
        GUI.BeginGroup(guiRes.rects[82]);


        if (firstAwardState == EFirstAwardState.ECannotget)
        {
            if (PlayerManager.currRecord.doubleDrop)
            {
                for (int i = 0; i < firstAwards.Count; i++)
                {
                    Rect rect = Slide.OffsetRect(guiRes.rects[59], loc);
                    GUI.DrawTexture(rect, CommonTexture2.PropsColorBGSquare[firstAwards[i].iQuality]);
                    GUI.DrawTexture(rect, firstAwards[i].icon);
                    GUI.DrawTexture(rect, guiRes.images[53]);
                    GUI.DrawTexture(rect, guiRes.images[58]);
                    GUI.Label(Slide.OffsetRect(guiRes.rects[49], loc), firstAwards[i].iCurrStack.ToString(), CommonText.str18middleStyles[11]);
                    MyGUI.Label(Slide.OffsetRect(guiRes.rects[37], loc), "X2", CommonText.str20middleStyles[0]);
                    // A press counts only when the slide also reports IsClick; the cell then
                    // becomes clickAward and event 2 opens its details.
                    if(GUI.Button(rect, string.Empty, GUIStyle.none) && firstSlide.IsClick)
                    {
                        clickAward = firstAwards[i];
                        GUIEvent(2);
                    }

                    loc.x += guiRes.rects[83].width;
                }
            }
            else
            {
                for (int i = 0; i < firstAwards.Count; i++)
                {
                    Rect rect = Slide.OffsetRect(guiRes.rects[59], loc);
                    GUI.DrawTexture(rect, CommonTexture2.PropsColorBGSquare[firstAwards[i].iQuality]);
                    GUI.DrawTexture(rect, firstAwards[i].icon);
                    GUI.DrawTexture(rect, guiRes.images[53]);
                    GUI.DrawTexture(rect, guiRes.images[58]);
                    GUI.Label(Slide.OffsetRect(guiRes.rects[49], loc), firstAwards[i].iCurrStack.ToString(), CommonText.str18middleStyles[11]);
                    if(GUI.Button(rect, string.Empty, GUIStyle.none) && firstSlide.IsClick)
                    {
                        clickAward = firstAwards[i];
                        GUIEvent(2);
                    }
                    loc.x += guiRes.rects[83].width;
                }
            }
        }
        else if (firstAwardState == EFirstAwardState.EHadget)
        {
            // Same cell layout as the branch above but with overlay image 57 in place of 58.
            if (PlayerManager.currRecord.doubleDrop)
            {
                for (int i = 0; i < firstAwards.Count; i++)
                {
                    Rect rect = Slide.OffsetRect(guiRes.rects[59], loc);
                    GUI.DrawTexture(rect, CommonTexture2.PropsColorBGSquare[firstAwards[i].iQuality]);
                    GUI.DrawTexture(rect, firstAwards[i].icon);
                    GUI.DrawTexture(rect, guiRes.images[53]);
                    GUI.DrawTexture(rect, guiRes.images[57]);
                    GUI.Label(Slide.OffsetRect(guiRes.rects[49], loc), firstAwards[i].iCurrStack.ToString(), CommonText.str18middleStyles[11]);

                    MyGUI.Label(Slide.OffsetRect(guiRes.rects[37], loc), "X2", CommonText.str20middleStyles[0]);
                    if (GUI.Button(rect, string.Empty, GUIStyle.none) && firstSlide.IsClick)
                    {
                        clickAward = firstAwards[i];
                        GUIEvent(2);
                    }
                    loc.x += guiRes.rects[83].width;
                }
            }
            else
            {
                for (int i = 0; i < firstAwards.Count; i++)
                {
                    Rect rect = Slide.OffsetRect(guiRes.rects[59], loc);
                    GUI.DrawTexture(rect, CommonTexture2.PropsColorBGSquare[firstAwards[i].iQuality]);
                    GUI.DrawTexture(rect, firstAwards[i].icon);
                    GUI.DrawTexture(rect, guiRes.images[53]);
                    GUI.DrawTexture(rect, guiRes.images[57]);
                    GUI.Label(Slide.OffsetRect(guiRes.rects[49], loc), firstAwards[i].iCurrStack.ToString(), CommonText.str18middleStyles[11]);
                    if(GUI.Button(rect, string.Empty, GUIStyle.none) && firstSlide.IsClick)
                    {
                        clickAward = firstAwards[i];
                        GUIEvent(2);
                    }
                    loc.x += guiRes.rects[83].width;
                }
            }
        }
        else
        {
            // Reached for ECanget and any other state, drawn the same as EHadget.
            if (PlayerManager.currRecord.doubleDrop)
            {
                for (int i = 0; i < firstAwards.Count; i++)
                {
                    Rect rect = Slide.OffsetRect(guiRes.rects[59], loc);
                    GUI.DrawTexture(rect, CommonTexture2.PropsColorBGSquare[firstAwards[i].iQuality]);
                    GUI.DrawTexture(rect, firstAwards[i].icon);
                    GUI.DrawTexture(rect, guiRes.images[53]);
                    GUI.DrawTexture(rect, guiRes.images[57]);
                    GUI.Label(Slide.OffsetRect(guiRes.rects[49], loc), firstAwards[i].iCurrStack.ToString(), CommonText.str18middleStyles[11]);
                    MyGUI.Label(Slide.OffsetRect(guiRes.rects[37], loc), "X2", CommonText.str20middleStyles[0]);

                    if (GUI.Button(rect, string.Empty, GUIStyle.none) && firstSlide.IsClick)
                    {
                        clickAward = firstAwards[i];
                        GUIEvent(2);
                    }
                    loc.x += guiRes.rects[83].width;
                }
            }
            else
            {
                for (int i = 0; i < firstAwards.Count; i++)
                {
                    Rect rect = Slide.OffsetRect(guiRes.rects[59], loc);
                    GUI.DrawTexture(rect, CommonTexture2.PropsColorBGSquare[firstAwards[i].iQuality]);
                    GUI.DrawTexture(rect, firstAwards[i].icon);
                    GUI.DrawTexture(rect, guiRes.images[53]);
                    GUI.DrawTexture(rect, guiRes.images[57]);
                    GUI.Label(Slide.OffsetRect(guiRes.rects[49], loc), firstAwards[i].iCurrStack.ToString(), CommonText.str18middleStyles[11]);
                    
                    if(GUI.Button(rect, string.Empty, GUIStyle.none) && firstSlide.IsClick)
                    {
                        clickAward = firstAwards[i];
                        GUIEvent(2);
                    }
                    loc.x += guiRes.rects[83].width;
                }
            }
        }

        // Ends the group opened for rects[82]; each early-free path inside must still reach this
        // call.
        GUI.EndGroup();
    }

    /// <summary>
    /// Draws the completion row the same way as the first-clear row but with no state overlay,
    /// stepping cells by the rects[81] width.
    /// </summary>
    private void DrawCompleteRewardInfo()
    {
        if (completeAwards == null)
            return;

        Vector2 loc = new Vector2(completeSlide.CurrSlidePos - guiRes.rects[81].x, -guiRes.rects[81].y);
        GUI.BeginGroup(guiRes.rects[80]);

        // Only the X2 label differs between the two branches; the amounts shown are the props' own
        // stack counts.
        if (PlayerManager.currRecord.doubleDrop)
        {
            for (int i = 0; i < completeAwards.Count; i++)
            {
                Rect rect = Slide.OffsetRect(guiRes.rects[25], loc);
                GUI.DrawTexture(rect, CommonTexture2.PropsColorBGSquare[completeAwards[i].iQuality]);
                GUI.DrawTexture(rect, completeAwards[i].icon);
                GUI.DrawTexture(rect, guiRes.images[53]);
                GUI.Label(Slide.OffsetRect(guiRes.rects[47], loc), completeAwards[i].iCurrStack.ToString(), CommonText.str18middleStyles[11]);
                MyGUI.Label(Slide.OffsetRect(guiRes.rects[35], loc), "X2", CommonText.str20middleStyles[0]);

                if (GUI.Button(rect, string.Empty, GUIStyle.none) && completeSlide.IsClick)
                {
                    clickAward = completeAwards[i];
                    GUIEvent(2);
                }
                loc.x += guiRes.rects[81].width;
            }
        }
        else
        {
            for (int i = 0; i < completeAwards.Count; i++)
            {
                Rect rect = Slide.OffsetRect(guiRes.rects[25], loc);
                GUI.DrawTexture(rect, CommonTexture2.PropsColorBGSquare[completeAwards[i].iQuality]);
                GUI.DrawTexture(rect, completeAwards[i].icon);
                GUI.DrawTexture(rect, guiRes.images[53]);
                GUI.Label(Slide.OffsetRect(guiRes.rects[47], loc), completeAwards[i].iCurrStack.ToString(), CommonText.str18middleStyles[11]);
                if (GUI.Button(rect, string.Empty, GUIStyle.none) && completeSlide.IsClick)
                {
                    clickAward = completeAwards[i];
                    GUIEvent(2);
                }
                loc.x += guiRes.rects[81].width;
            }
        }

        GUI.EndGroup();
    }

	
    /// <summary>
    /// Draws the clicked-box row with its title; the title is drawn even when the list is empty, as
    /// long as it is not null.
    /// </summary>
    private void DrawBoxDropRewardInfo()
    {
        if(boxDrop == null)
            return;
        GUI.Label(guiRes.rects[19], S._("点击宝箱奖励："), CommonText.str20leftStyles[0]);
        // Box rewards scroll with their own slide, and each cell advances by the drop cell width
        // in rects[85].
        Vector2 loc = new Vector2(boxDropSlide.CurrSlidePos - guiRes.rects[65].x, -guiRes.rects[65].y);
        GUI.BeginGroup(guiRes.rects[64]);

        // Each cell draws the quality background, icon, frame and stack count, then acts as a
        // clickable button.
        for (int i = 0; i < boxDrop.Count; i++)
        {
            Rect rect = Slide.OffsetRect(guiRes.rects[29], loc);
            GUI.DrawTexture(rect, CommonTexture2.PropsColorBGSquare[boxDrop[i].iQuality]);
            GUI.DrawTexture(rect, boxDrop[i].icon);
            GUI.DrawTexture(rect, guiRes.images[53]);
            GUI.Label(Slide.OffsetRect(guiRes.rects[46], loc), boxDrop[i].iCurrStack.ToString(), CommonText.str18middleStyles[11]);

            if (GUI.Button(rect, string.Empty, GUIStyle.none) && boxDropSlide.IsClick)
            {
                clickAward = boxDrop[i];
                GUIEvent(2);
            }

            loc.x += guiRes.rects[85].width;
        }

        GUI.EndGroup();
        
    }

    /// <summary>
    /// Draws the random-drop row from the list passed in, which Window takes from the scene manager
    /// each frame.
    /// </summary>
    private void DrawDropRewardInfo(List<Props> dropAwards)
    {
        if (dropAwards == null)
            return;
        // Offset starts from the slide position minus the rects[85] origin and advances by that
        // same width per cell.
        Vector2 loc = new Vector2(dropSlide.CurrSlidePos - guiRes.rects[85].x, -guiRes.rects[85].y);
        GUI.BeginGroup(guiRes.rects[84]);

        for (int i = 0; i < dropAwards.Count; i++)
        {
            Rect rect = Slide.OffsetRect(guiRes.rects[21], loc);
            GUI.DrawTexture(rect, CommonTexture2.PropsColorBGSquare[dropAwards[i].iQuality]);
            GUI.DrawTexture(rect, dropAwards[i].icon);
            GUI.DrawTexture(rect, guiRes.images[53]);
            GUI.Label(Slide.OffsetRect(guiRes.rects[60], loc), dropAwards[i].iCurrStack.ToString(), CommonText.str18middleStyles[11]);

            if (GUI.Button(rect, string.Empty, GUIStyle.none) && dropSlide.IsClick)
            {
                clickAward = dropAwards[i];
                GUIEvent(2);
            }

            loc.x += guiRes.rects[85].width;
        }

        GUI.EndGroup();
    }


    #region 响应
    /// <summary>
    /// Handles the window's UI events: 0 exits to the activity screen, 1 opens the gift window, 2
    /// shows details of clickAward.
    /// </summary>
    public void GUIEvent(int eventType)
    {
        // Events are dropped without focus or while the input manager reports disabled input, so
        // the failure countdown keeps retrying each frame.
        if (gdata.isFocus == false || Control.inputManager.GetState() == false)
            return;

        // A guide may block UI events; the event is then dropped rather than queued.
        if (!Control.myGuideManager.CanTriggerUiEvent())
            return;

        // Every event used here is below 101, so each one plays the button sound before it is
        // handled.
        if (eventType < 101)
            Control.audioManager.PlaySound("ui/anjian", 0.0f, 0.0f);

        switch (eventType)
        {
            case 0:
                // The activity window is opened before this window is closed by its id.
                Control.guiManager.OpenGUI(new ActivityMainGUI());
                Control.guiManager.CloseGUI(gdata.id);
                break;
            case 1:
                //双倍奖励
                StoreManager.OpenGiftGUI(GUIDef.GetGuiNameById(gdata.id), StoreManager.VIP_GIFT);
                break;
            // A null clickAward opens nothing, e.g. if no cell was pressed before the event.
            case 2:
                if (clickAward != null)
                    Control.guiManager.OpenGUI(new PropsInfoGUI(clickAward.icon, clickAward.strDes, clickAward.strName, clickAward.iQuality));
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// Sets focus on the window data and enables or disables the first-clear, drop and completion
    /// slides to match.
    /// </summary>
    public void SetFoucs(bool ok)
    {
        gdata.isFocus = ok;
        firstSlide.Enable = ok;
        dropSlide.Enable = ok;
        completeSlide.Enable = ok;
    }

    /// <summary>
    /// Reports no clicked button; this window always returns 0.
    /// </summary>
    public int CurrentClickButton()
    {
        return 0;
    }
    /// <summary>
    /// Hint boxes are not drawn by this window.
    /// </summary>
    public void DrawHintBox(Rect targetposition, bool showme, HintType type)
    {
        return;
    }
    /// <summary>
    /// Returns null after Close, since Close clears gdata.
    /// </summary>
    public GuiData GetGUIData()
    {
        return gdata;
    }
	
	/// <summary>
	/// Part of the window interface; this window registers no resource list.
	/// </summary>
	public void SetGUIResourceList(){}
    #endregion
}
