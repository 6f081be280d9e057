/*
 * Runs a tabbed store window. Init builds the per-tab button styles from the layout resource,
 * picks the visible tabs from StoreManager and loads the item list for the current tab. Draw then
 * lays out up to four tab buttons and a horizontally sliding row of store cards. Every tab change
 * goes through SetCurrTabs, which refetches the list, resets the Slide and recomputes the scroll
 * bounds that the page buttons and Action depend on. Clicks are routed through GUIEvent, which
 * drops them unless the window has focus, input is enabled and the guide allows UI events. Close
 * frees the resources and nulls gdata, so Init must run again before Open is called.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class StoreGUI : IGUI, IPropModify
//建议用资源商店替换现有的经济系统窗口，经济系统商店窗口算一种特殊的这里暂时不予考虑。
{
    /// <summary>
    /// Number of tab slots; the rect, texture and style arrays are all sized by it, and MainWindow
    /// never draws more tabs than this even if showTabs is longer.
    /// </summary>
    private const int MAX_TAB = 4; //一共4个按钮
    /// <summary>
    /// Card counts above which SetCurrTabs turns the slider on; the large and small layouts have
    /// separate constants that hold the same value.
    /// </summary>
    private const int BIG_TAB_COUNT = 3; //取道td前3个
    private const int SMALL_TAB_COUNT = 3; //取前三个

    /// <summary>
    /// The requested tab is only a preference: Init replaces it with the first visible tab when
    /// StoreManager does not list it.
    /// </summary>
    public StoreGUI(EStoreType type = EStoreType.EGift)
    {
        currentAct = type;
    }

    public void SetGUIResourceList()
    {
        Control.guiManager.guiResources.Add(guiRes);
    }

    public void Init()
    {
        gdata = new GuiData();
        gdata.isShow = false;
        gdata.id = (int)EGUIWindow.StoreGUI;
        guiRes = new GUIResource("StoreGUI", true, -1, -1, false);
        gdata.x = (int)guiRes.ox;
        gdata.y = (int)guiRes.oy;
        gdata.width = guiRes.width;
        gdata.height = guiRes.height;
        gdata.isDrawEconomic = true;
        // Tab rectangles are indexed by on-screen slot, but the textures and styles are indexed by
        // store-type value, because MainWindow looks them up with (int)showTabs[i]; the tab in
        // slot 0 can therefore use the style of any type.
        tagTexRect = new Rect[MAX_TAB];
        Texture2D[] tagChooseTex = new Texture2D[MAX_TAB];
        tagActiveTex = new Texture2D[MAX_TAB];
        tagStyle = new GUIStyle[MAX_TAB]; //每一个都有一个自己的style
        tagTexRect[0] = guiRes.rects[3];
        tagTexRect[1] = guiRes.rects[2];
        tagTexRect[2] = guiRes.rects[33];
        tagTexRect[3] = guiRes.rects[32];
        tagActiveTex[0] = guiRes.images[3];
        tagActiveTex[1] = guiRes.images[2];
        tagActiveTex[2] = guiRes.images[33];
        tagActiveTex[3] = guiRes.images[32];
        tagChooseTex[0] = guiRes.images[29];
        tagChooseTex[1] = guiRes.images[28];
        tagChooseTex[2] = guiRes.images[30];
        tagChooseTex[3] = guiRes.images[31];
        // Each style shows the idle image normally and the highlighted image while pressed;
        // MainWindow also draws the highlighted image over the current tab.
        for (int i = 0; i < tagStyle.Length; i++)
        {
            tagStyle[i] = new GUIStyle();
            tagStyle[i].normal.background = tagChooseTex[i];
            tagStyle[i].active.background = tagActiveTex[i];
        }

        //准备头衔相关
        showTabs = StoreManager.ShowTabs;
        // When the requested tab is not visible, fall back to the first visible one. For example,
        // opening on EGift when only other types are listed switches to showTabs[0]; a null or
        // empty list keeps the request.
        if (showTabs != null && showTabs.Count > 0 && !showTabs.Contains(currentAct))
        {
            //头衔系统第一次进入， 还有商店没开。
            currentAct = showTabs[0];
        }
        StoreManager.LoadIcons();
        StoreManager.Reset();
        // storeSlide must exist before SetCurrTabs runs, because SetCurrTabs moves it and sets its
        // length.
        storeSlide = new Slide(guiRes.rects[17], Control.inputManager);
        // With no visible tabs no list is loaded, and both list drawers then return early on the
        // null currShowList.
        if (showTabs.Count > 0)
            SetCurrTabs();
    }

    /// <summary>
    /// Call this after every change to currentAct so that the list, slider range and page-button
    /// bounds stay in step.
    /// </summary>
    private void SetCurrTabs()
    {
        currShowList = StoreManager.GetStoreListByType(currentAct);
        slideUpdate = false;
        storeSlide.MoveToTop();
        // StoreManager fills SHOW_TYPE (1 selects the large card layout) and NAME_TYPE (picks the
        // small-card name layout) through the ref parameters.
        StoreManager.GetShowInfo(currentAct, ref SHOW_TYPE, ref NAME_TYPE);
        if (SHOW_TYPE == 1)
        {
            if (currShowList.Count > BIG_TAB_COUNT)
            {
                slideUpdate = true;
            }
            // With card width w = rects[18].width and n cards: MaxLength = n*w, the left button
            // shows while the position is below -0.5w, and the right button while it is above -n*w
            // + 3.5w. For w = 200 and n = 5 these are 1000, -100 and -300, so at position 0 only
            // the right button shows, and at -400 only the left.
            storeSlide.MaxLength = currShowList.Count * guiRes.rects[18].width;
            showLeftBtnValue = -guiRes.rects[18].width * 0.5f;
            showRightBtnValue = -storeSlide.MaxLength + guiRes.rects[18].width * 3.5f;
        }
        else
        {
            // The small layout computes the same bounds as the large one.
            if (currShowList.Count > SMALL_TAB_COUNT)
            {
                slideUpdate = true;
            }
            storeSlide.MaxLength = currShowList.Count * guiRes.rects[18].width;
            showLeftBtnValue = -guiRes.rects[18].width * 0.5f;
            showRightBtnValue = -storeSlide.MaxLength + guiRes.rects[18].width * 3.5f;
        }
    }


    /// <summary>
    /// Nulling gdata makes Draw and Action do nothing until Init runs again.
    /// </summary>
    void Free()
    {
        if (guiRes != null)
        {
            guiRes.Free();
            guiRes = null;
        }
        gdata = null;
        tagStyle = null;
        StoreManager.FreeIcons();
    }

    #region 流程相关的代码

    public void Open()
    {
        gdata.isShow = true;
        // Opening asks StoreManager to check pending payment queries and tells the device layer
        // that the store was entered; Close makes the matching exit call.
        StoreManager.CheckQueryPayment();
        DeviceInterface.ToStore();
    }

    public void Close()
    {
        Free();
        DeviceInterface.ExitStore();
    }

    public void Action()
    {
        //检测流程
        if (gdata != null && gdata.isFocus)
        {
            // The slider reacts to input only while the window has focus and the list holds more
            // cards than the threshold; a shorter list stays where MoveToTop put it.
            if (slideUpdate)
            {
                storeSlide.Update();
            }
        }
    }

    #endregion 流程相关的代码

    #region 显示相关的代码

    public void Draw()
    {
        //不显示的情况考虑
        if (gdata == null || !gdata.isShow)
        {
            return;
        }
        GUI.BeginGroup(new Rect(gdata.x, gdata.y, gdata.width, gdata.height));
        MainWindow(gdata.id);
        GUI.EndGroup();
    }

    void MainWindow(int windowID)
    {
        GUI.DrawTexture(guiRes.rects[27], guiRes.images[27]);
        GUI.DrawTexture(guiRes.rects[5], guiRes.images[5]); //标题背景
        // The info text is hidden for the language at Config.LANGUAGES[1].
        if (Config.language != Config.LANGUAGES[1])
        {
            GUI.Label(guiRes.rects[24], strShowInfo, CommonText.str16middleStyles[16]);
        }
        for (int i = 0; i < tagTexRect.Length; i++)
        {
            if (i >= showTabs.Count) break;
            // The clicked type is stored in tempInt before GUIEvent runs, because the IndexTab
            // case reads it to decide whether to switch.
            if (GUI.Button(tagTexRect[i], "", tagStyle[(int)showTabs[i]]))
            {
                tempInt = showTabs[i];
                GUIEvent((int)EConstGUI.IndexTab);
            }
            if (currentAct == showTabs[i])
                GUI.DrawTexture(tagTexRect[i], tagActiveTex[(int)showTabs[i]]);
        }
        
        if (SHOW_TYPE == 1)
        {
            DrawBigStoreList();
        }
        else
        {
            DrawSmallStoreList();
        }
        // The close button sends event 0 through GUIEvent like any other click, so it is subject
        // to the same focus and guide checks.
        if (GUI.Button(guiRes.rects[76], "", CommonStyle.closeBtnStyle))
        {
            GUIEvent(0);
            return;
        }
    }

    void DrawBigStoreList()
    {
        if (currShowList == null || currShowList.Count <= 0)
        {
            return;
        }
        // offsetBasic maps the card-template rects onto card i: x is the slide position minus the
        // template's x, plus one card width per earlier card, and y cancels the template's y. With
        // CurrSlidePos = -200, template x = 50 and width 200, card 0 is offset by -250 and card 1
        // by -50.
        Vector2 offsetBasic = new Vector2(storeSlide.CurrSlidePos - guiRes.rects[18].x, -guiRes.rects[18].y); //位移基准
        // The group at rects[17] clips any card scrolled outside the visible strip.
        GUI.BeginGroup(guiRes.rects[17]);
        for (int i = 0; i < currShowList.Count; i++)
        {
            GUI.DrawTexture(Slide.OffsetRect(guiRes.rects[6], offsetBasic), guiRes.images[6]);
            GUI.DrawTexture(Slide.OffsetRect(guiRes.rects[7], offsetBasic), currShowList[i].texPhoto);
            GUI.DrawTexture(Slide.OffsetRect(guiRes.rects[25], offsetBasic), guiRes.images[25]);
            currShowList[i].DrawGoods(Slide.OffsetRect(guiRes.rects[9], offsetBasic), guiRes.rects[10], guiRes.rects[49], guiRes.images[49]);
            MyGUI.Label(Slide.OffsetRect(guiRes.rects[26], offsetBasic), currShowList[i].strName, CommonText.str20middleStyles[0], 1);
            if (currShowList[i].bSmallType == 1)
            {
                GUI.DrawTexture(Slide.OffsetRect(guiRes.rects[8], offsetBasic), guiRes.images[8]);
            }
            // The buy button stores its card in clickStore so that the IndexBuy case knows what to
            // buy.
            if (GUI.Button(Slide.OffsetRect(guiRes.rects[16], offsetBasic), "", CommonStyle.greenSquareBtnStyle))
            {
                clickStore = currShowList[i];
                GUIEvent((int)EConstGUI.IndexBuy);
            }
            // Real-money prices get a centered label only; other currencies get a right-aligned
            // price plus the economy icon picked by the ConsumeType value.
            if (currShowList[i].ConsumeType == StoreData.EConsumeType.EMoney)
            {
                GUI.Label(Slide.OffsetRect(guiRes.rects[48], offsetBasic), currShowList[i].strFinalPrice, CommonText.str20middleStyles[currShowList[i].iMoneyColor]);
            }
            else
            {
                GUI.Label(Slide.OffsetRect(guiRes.rects[45], offsetBasic), currShowList[i].strFinalPrice, CommonText.str20rightStyles[currShowList[i].iMoneyColor]);
                GUI.DrawTexture(Slide.OffsetRect(guiRes.rects[46], offsetBasic), CommonTexture2.EconomicIcon[(byte)currShowList[i].ConsumeType]);
            }
            offsetBasic.x += guiRes.rects[18].width;
        }
        GUI.EndGroup();

        // Each page button shows only inside the bounds computed in SetCurrTabs.
        if (storeSlide.CurrSlidePos > showRightBtnValue)
        {
            if (GUI.Button(guiRes.rects[23], "", CommonStyle.rightPageBtnStyle))
            {
                GUIEvent((int)EConstGUI.IndexRight);
            }
        }

        if (storeSlide.CurrSlidePos < showLeftBtnValue)
        {
            if (GUI.Button(guiRes.rects[34], "", CommonStyle.leftPageBtnStyle))
            {
                GUIEvent((int)EConstGUI.IndexLeft);
            }
        }
    }

    void DrawSmallStoreList()
    {
        // The debris tab shows the player's two currency balances even when its list is empty,
        // because this block comes before the empty-list check.
        if (currentAct == EStoreType.EDebris)
        {
            GUI.DrawTexture(guiRes.rects[42], guiRes.images[42]);
            GUI.DrawTexture(guiRes.rects[38], guiRes.images[38]);
            GUI.DrawTexture(guiRes.rects[43], guiRes.images[42]);
            GUI.DrawTexture(guiRes.rects[39], guiRes.images[39]);
            GUI.Label(guiRes.rects[40], PlayerManager.currRecord.BossMoney.ToString(), CommonText.str18rightStyles[0]);
            GUI.Label(guiRes.rects[41], PlayerManager.currRecord.AthleticsMoney.ToString(), CommonText.str18rightStyles[0]);
        }
        if (currShowList == null || currShowList.Count <= 0)
        {
            return;
        }
        Vector2 offsetBasic = new Vector2(storeSlide.CurrSlidePos - guiRes.rects[18].x, -guiRes.rects[18].y); //位移基准
        GUI.BeginGroup(guiRes.rects[17]);
        // With NAME_TYPE 1 the name always sits at rects[19]. The other layout puts it at
        // rects[14] when extra goods are listed and at rects[44] otherwise.
        if (NAME_TYPE == 1)
        {
            for (int i = 0; i < currShowList.Count; i++)
            {
                GUI.DrawTexture(Slide.OffsetRect(guiRes.rects[11], offsetBasic), guiRes.images[11]);
                // The quality-colored square is drawn first, and the item photo on top of it.
                GUI.DrawTexture(Slide.OffsetRect(guiRes.rects[12], offsetBasic), CommonTexture2.PropsColorBGSquare[currShowList[i].bQuality]);
                GUI.DrawTexture(Slide.OffsetRect(guiRes.rects[12], offsetBasic), currShowList[i].texPhoto);
                GUI.DrawTexture(Slide.OffsetRect(guiRes.rects[4], offsetBasic), guiRes.images[25]);
                GUI.DrawTexture(Slide.OffsetRect(guiRes.rects[57], offsetBasic), guiRes.images[57]);
                GUI.Label(Slide.OffsetRect(guiRes.rects[20], offsetBasic), currShowList[i].iCurrStack.ToString(),
                CommonText.str18middleStyles[0]);
                MyGUI.Label(Slide.OffsetRect(guiRes.rects[19], offsetBasic), currShowList[i].strName, CommonText.str20middleStyles[0], 1);
                if (currShowList[i].strExtraGoods != string.Empty)
                {
                    GUI.Label(Slide.OffsetRect(guiRes.rects[13], offsetBasic), currShowList[i].strGoods, CommonText.str16middleStyles[16]);
                    GUI.DrawTexture(Slide.OffsetRect(guiRes.rects[22], offsetBasic), guiRes.images[49]);//+号主要服务于多个物品的情况
                }

                if (GUI.Button(Slide.OffsetRect(guiRes.rects[15], offsetBasic), "", CommonStyle.greenSquareBtnStyle))
                {
                    clickStore = currShowList[i];
                    GUIEvent((int)EConstGUI.IndexBuy);
                }
                if (currShowList[i].ConsumeType == StoreData.EConsumeType.EMoney)
                {
                    GUI.Label(Slide.OffsetRect(guiRes.rects[47], offsetBasic), currShowList[i].strFinalPrice, CommonText.str20middleStyles[currShowList[i].iMoneyColor]);
                }
                else
                {
                    GUI.Label(Slide.OffsetRect(guiRes.rects[36], offsetBasic), currShowList[i].strFinalPrice, CommonText.str20rightStyles[currShowList[i].iMoneyColor]);
                    GUI.DrawTexture(Slide.OffsetRect(guiRes.rects[37], offsetBasic), CommonTexture2.EconomicIcon[(byte)currShowList[i].ConsumeType]);
                }
                offsetBasic.x += guiRes.rects[18].width;
            }
        }
        else
        {
            for (int i = 0; i < currShowList.Count; i++)
            {
                GUI.DrawTexture(Slide.OffsetRect(guiRes.rects[11], offsetBasic), guiRes.images[11]);
                GUI.DrawTexture(Slide.OffsetRect(guiRes.rects[12], offsetBasic), CommonTexture2.PropsColorBGSquare[currShowList[i].bQuality]);
                GUI.DrawTexture(Slide.OffsetRect(guiRes.rects[12], offsetBasic), currShowList[i].texPhoto);
                GUI.DrawTexture(Slide.OffsetRect(guiRes.rects[57], offsetBasic), guiRes.images[57]);
                GUI.Label(Slide.OffsetRect(guiRes.rects[20], offsetBasic), currShowList[i].iCurrStack.ToString(),
                CommonText.str18middleStyles[0]);
                if (currShowList[i].strExtraGoods != string.Empty)
                {
                    GUI.Label(Slide.OffsetRect(guiRes.rects[14], offsetBasic), currShowList[i].strName, CommonText.str16middleStyles[16]);
                    GUI.Label(Slide.OffsetRect(guiRes.rects[13], offsetBasic), currShowList[i].strGoods, CommonText.str16middleStyles[16]);
                    GUI.DrawTexture(Slide.OffsetRect(guiRes.rects[22], offsetBasic), guiRes.images[49]);//+号主要服务于多个物品的情况
                }
                else
                {
                    GUI.Label(Slide.OffsetRect(guiRes.rects[44], offsetBasic), currShowList[i].strName, CommonText.str16middleStyles[16]);
                }
                if (GUI.Button(Slide.OffsetRect(guiRes.rects[15], offsetBasic), "", CommonStyle.greenSquareBtnStyle))
                {
                    clickStore = currShowList[i];
                    GUIEvent((int)EConstGUI.IndexBuy);
                }
                if (currShowList[i].ConsumeType == StoreData.EConsumeType.EMoney)
                {
                    GUI.Label(Slide.OffsetRect(guiRes.rects[47], offsetBasic), currShowList[i].strFinalPrice, CommonText.str20middleStyles[currShowList[i].iMoneyColor]);
                }
                else
                {
                    GUI.Label(Slide.OffsetRect(guiRes.rects[36], offsetBasic), currShowList[i].strFinalPrice, CommonText.str20rightStyles[currShowList[i].iMoneyColor]);
                    GUI.DrawTexture(Slide.OffsetRect(guiRes.rects[37], offsetBasic), CommonTexture2.EconomicIcon[(byte)currShowList[i].ConsumeType]);
                }

                offsetBasic.x += guiRes.rects[18].width;
            }
        }

        GUI.EndGroup();

        // The small layout sends the ND page events, which the switch handles the same way as
        // IndexRight and IndexLeft.
        if (storeSlide.CurrSlidePos > showRightBtnValue)
        {
            if (GUI.Button(guiRes.rects[23], "", CommonStyle.rightPageBtnStyle))
            {
                GUIEvent((int)EConstGUI.IndexNDRight);
            }
        }

        if (storeSlide.CurrSlidePos < showLeftBtnValue)
        {
            if (GUI.Button(guiRes.rects[34], "", CommonStyle.leftPageBtnStyle))
            {
                GUIEvent((int)EConstGUI.IndexNDLeft);
            }
        }
    }

    #endregion 显示相关的代码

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
    /// <summary>
    /// 供外部调用
    /// </summary>
    public void SetShowTab(EStoreType act)
    {
        // Reselecting the tab already shown does nothing, so the slider position is kept.
        if (act != currentAct)
        {
            currentAct = act;
            SetCurrTabs();
        }
    }

    public void GUIEvent(int eventType)
    {
        // The event type is recorded before the focus, input and guide checks, so it is set even
        // for clicks that are then ignored.
        Control.guiManager.currentGUIEventType = eventType;
        if (!gdata.isFocus || !Control.inputManager.GetState())
        {
            return;
        }
        if (!Control.myGuideManager.CanTriggerUiEvent())
        {
            return;
        }
        // Every accepted event closes any open tip window and plays the click sound before its
        // action runs.
        Control.guiManager.CloseGUI((int)EGUIWindow.TipInfo);
        Control.audioManager.PlaySound("ui/anjian");

        switch (eventType)
        {
            case (int)EConstGUI.IndexBack: //关闭按钮
                {
                    Control.guiManager.CloseGUI(gdata.id);
                }
                break;
            case (int)EConstGUI.IndexTab:
                {
                    if (tempInt != currentAct)
                    {
                        currentAct = tempInt;
                        SetCurrTabs();
                    }
                }
                break;
            case (int)EConstGUI.IndexRight:
                {
                    // Right aims one card width toward more negative positions and left one width
                    // toward positive ones. For width 200 at position -200, right targets -400 and
                    // left targets 0.
                    storeSlide.SlideTo(storeSlide.CurrSlidePos - guiRes.rects[18].width);
                }
                break;
            case (int)EConstGUI.IndexLeft:
                {
                    storeSlide.SlideTo(storeSlide.CurrSlidePos + guiRes.rects[18].width);
                }
                break;
            case (int)EConstGUI.IndexNDRight:
                {
                    storeSlide.SlideTo(storeSlide.CurrSlidePos - guiRes.rects[18].width);
                }
                break;
            case (int)EConstGUI.IndexNDLeft:
                {
                    storeSlide.SlideTo(storeSlide.CurrSlidePos + guiRes.rects[18].width);
                }
                break;
            case (int)EConstGUI.IndexBuy:
                {
                    if (clickStore != null)
                    {
                        clickStore.DoBuy(GUIDef.GetGuiNameById(gdata.id), null);
                    }
                }
                break;
        }
    }

    /// <summary>
    /// Focus also enables or disables the slider, so an unfocused window ignores drags as well as
    /// clicks.
    /// </summary>
    public void SetFoucs(bool ok)
    {
        gdata.isFocus = ok;
        storeSlide.Enable = ok;
    }
    //以下为tab内容类型
    public EStoreType tempInt; //用户记录点击时选中
    public EStoreType currentAct; // 记录当前显示tab状态
    //解决变量命名涵义不清的问题 tempInt 表示用户点击tab时的状态，currentAct表示当前显示的方式
    GUIResource guiRes;
    private Rect[] tagTexRect;
    private Texture2D[] tagActiveTex;
    private GUIStyle[] tagStyle;
    //shopgui五大成员
    GuiData gdata;
    //以下为显示的商店列表
    List<StoreData> currShowList;
    public void PropModifyEvent()
    {
        //由于道具发生了变化所以需要重置
        StoreManager.Reset();
    }

    private StoreData clickStore;
    //类型作为筛选，名称作为特殊化处理例如取消货币符号等
    // 以下变量仅仅作为代码阅读使用和管理
    byte SHOW_TYPE;
    byte NAME_TYPE;
    List<EStoreType> showTabs;
    float showLeftBtnValue;
    float showRightBtnValue;
    #region 无限滚动模块
    Slide storeSlide;
    /// <summary>
    /// Set in SetCurrTabs when the list holds more cards than the threshold; Action updates the
    /// slider only while it is true.
    /// </summary>
    bool slideUpdate = false;

    #endregion

    public static string strShowInfo;
}//UI逻辑设计
