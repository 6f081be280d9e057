/*
 * Shows the limit-buy list from StoreManager.limitBuyStore as rows drawn inside one group, and
 * hands a bought row to its StoreData. Init sizes the window from the LGiftGUI layout and loads
 * the store icons, and Close frees the layout and those icons. Each GUI pass redraws every row
 * from the current list. A button press records the row in clickStore before GUIEvent runs, and
 * that event acts only while the window has focus, input is on and the guide allows it.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 限时抢购: the limit-buy offer, one row an item with its photo, name, goods, what is left of
/// its limit, its price and a buy button; closed by its close button.
/// </summary>
public class LGiftGUI : IGUI, IPropModify
{
    /// <summary>
    /// Both event ids are below 101, so both play the button sound in GUIEvent.
    /// </summary>
    private const int EVENT_CLOSE = 0;
    private const int EVENT_BUY = 1;

    private GUIResource guiRes = null;
    private GuiData gdata = null;
    /// <summary>
    /// The row whose buy button was pressed in this pass; GUIEvent reads it right after it is set.
    /// </summary>
    private StoreData clickStore;

    public void Init()
    {
        gdata = new GuiData();
        gdata.isShow = false;
        gdata.id = (int)EGUIWindow.LGiftGUI;
        guiRes = new GUIResource("LGiftGUI");
        gdata.width = guiRes.width;
        gdata.height = guiRes.height;
        gdata.x = guiRes.ox;
        gdata.y = guiRes.oy;
        gdata.isDrawEconomic = true;
        // The store icons are loaded here and freed in Close, so they exist only while this window
        // is open.
        StoreManager.LoadIcons();
        StoreManager.Reset();
    }

    public void Open()
    {
        gdata.isShow = true;
    }

    public void Close()
    {
        if (guiRes != null)
        {
            guiRes.Free();
            guiRes = null;
        }
        gdata = null;
        StoreManager.FreeIcons();
    }

    public void Action()
    {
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
        GUI.Label(guiRes.rects[3], S._("限时抢购"), CommonText.str22middleStyles[16]);
        List<StoreData> list = StoreManager.limitBuyStore;
        // Rows are laid out from rects 4-10, one rects[4].height apart.
        float fRowHeight = guiRes.rects[4].height;
        for (int i = 0; i < list.Count; i++)
        {
            StoreData data = list[i];
            // Row i sits i row heights below the first row: with a row height of 80, row 2 is
            // drawn 160 pixels lower.
            float dy = fRowHeight * i;
            GUI.DrawTexture(Row(guiRes.rects[4], dy), guiRes.images[4]);
            // The quality square is drawn first so that the photo drawn over it covers it.
            GUI.DrawTexture(Row(guiRes.rects[5], dy), CommonTexture2.PropsColorBGSquare[data.bQuality]);
            GUI.DrawTexture(Row(guiRes.rects[5], dy), data.texPhoto);
            GUI.Label(Row(guiRes.rects[6], dy), data.strName, CommonText.str20middleStyles[0]);
            GUI.Label(Row(guiRes.rects[7], dy), data.strGoods, CommonText.str16leftStyles[16]);
            GUI.Label(Row(guiRes.rects[8], dy), string.Format(S._("限购{0}/{1}"), data.iHadBuyTime, data.iMaxBuyTime), CommonText.str16leftStyles[16]);
            GUI.Label(Row(guiRes.rects[9], dy), data.strFinalPrice, CommonText.str20rightStyles[data.iMoneyColor]);
            // Goods paid in money show only the price; other currencies add their icon, picked by
            // the consume type's value.
            if (data.ConsumeType != StoreData.EConsumeType.EMoney)
            {
                GUI.DrawTexture(Row(guiRes.rects[11], dy), CommonTexture2.EconomicIcon[(byte)data.ConsumeType]);
            }
            if (GUI.Button(Row(guiRes.rects[10], dy), S._("购买"), CommonStyle.greenSquareBtnStyle))
            {
                clickStore = data;
                GUIEvent(EVENT_BUY);
            }
        }
        if (GUI.Button(guiRes.rects[12], "", CommonStyle.closeBtnStyle))
        {
            GUIEvent(EVENT_CLOSE);
        }
    }

    private static Rect Row(Rect r, float dy)
    {
        return new Rect(r.x, r.y + dy, r.width, r.height);
    }

    public void GUIEvent(int eventType)
    {
        // A window without focus, or one shown while the exit question is up, ignores the press.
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
            case EVENT_CLOSE:
                Control.guiManager.CloseGUI(gdata.id);
                break;
            case EVENT_BUY:
                clickStore.DoBuy(GUIDef.GetGuiNameById(gdata.id), null);
                break;
        }
    }

    public void PropModifyEvent()
    {
        StoreManager.Reset();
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
