/*
 * Shows the result of one dig. A short flip animation cycles through the shared dig textures, then
 * the won item is revealed with its quality background, name and count, along with one-dig and
 * ten-dig buttons. The constructor and ResetGoods choose the item and decide whether it is high
 * quality (bQuality of 2 or more), which slows the flip and adds a glow material. Init and
 * ResetGoods load the icon and pass the item to HandleGetGoods. Until the animation that Action
 * advances has finished, both dig buttons are drawn gray and do nothing.
 */
using UnityEngine;

public class OneDigAwardGUI : IGUI
{
    // 挖宝翻牌速度
    private const float DIG_SPEED = 5.0f;

    // 挖宝纹理数量
    private const int DIG_TEX_COUNT = 5;

    /// <summary>
    /// Click event ids, all below 101, so each one gets the click sound in GUIEvent.
    /// </summary>
    private const int EVENT_CLOSE = 0;
    private const int EVENT_ONE_DIG = 1;
    private const int EVENT_TEN_DIG = 2;

    private GUIResource guiRes;

    private GuiData gdata;

    /// <summary>
    /// The item being revealed. It can be null from the constructor, in which case only the
    /// animation and buttons are drawn.
    /// </summary>
    private Goods toGetGoods;

    /// <summary>
    /// Set once the flip has run through every frame. It gates the prize display and enables the
    /// dig buttons.
    /// </summary>
    private bool finishShow;

    // 挖宝展示时间
    private float fShowInter;

    /// <summary>
    /// Index into CommonTexture2.DigShowTexs, in the range 0 to DIG_TEX_COUNT - 1.
    /// </summary>
    private int iShowIndex;

    // 高品质的道具
    private bool isHighQualityProp;

    // 挖宝用的资源
    private Material digMaterials;

    // 蒙版颜色
    private Color color;

    public OneDigAwardGUI(Goods good)
    {
        toGetGoods = good;
        // Glow tint is kept in a field so ResetGoods can build the same material later.
        color = new Color(219f / 255f, 212f / 255f, 7f / 255f, 1);

        if (toGetGoods != null)
        {
            // Quality 2 or above gets the glow material, its own sound and the slower flip.
            isHighQualityProp = toGetGoods.bQuality >= 2;

            if (isHighQualityProp)
            {
                digMaterials = new Material(Shader.Find("TalraLia/UI Effect/HighLight"));
                digMaterials.SetFloat("_LightWidth", 0.5f);
                digMaterials.SetFloat("_LightPower", 1.5f);
                digMaterials.SetFloat("_LightAngel", -30.2f);
                digMaterials.SetColor("_LightColor", color);
                Control.audioManager.PlaySound("ui/wabao_huode_gaopin", 0f, 0f);
            }
        }
    }

    public void Init()
    {
        gdata = new GuiData();
        gdata.isShow = false;
        gdata.id = (int)EGUIWindow.EWdt_OneDigAwardGUI;

        guiRes = new GUIResource("OneDigAwardGUI", true, 0, 0, false);

        gdata.width = guiRes.width;
        gdata.height = guiRes.height;

        gdata.x = guiRes.ox;
        gdata.y = guiRes.oy;

        // Loads the icon that Window draws. The null check covers a window built without an item.
        if (toGetGoods != null)
        {
            toGetGoods.LoadIcon(false);

            // 添加到道具
            Props[] props = null;
            toGetGoods.HandleGetGoods(ref props, 1, false);
        }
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

        // 清理icon引用
        if (toGetGoods != null)
        {
            toGetGoods.LoadIcon(true);
        }

        // The material exists only if a high-quality item was shown, so it may be null here. This
        // window creates it and destroys it immediately.
        if (digMaterials != null)
        {
            Object.DestroyImmediate(digMaterials);
        }
    }

    public void Action()
    {
        if (gdata != null && gdata.isFocus)
        {
            if (!finishShow)
            {
                // Advances 5 frames per second for high-quality items and 10 for others, so the
                // five-frame flip lasts about 1 s or 0.5 s.
                fShowInter += Time.deltaTime * DIG_SPEED * (isHighQualityProp ? 1 : 2);

                // For example, fShowInter = 3.7 gives frame 3. At 5.2 the index wraps to 0 and the
                // show ends, so frame 0 stays drawn afterwards.
                iShowIndex = (int)fShowInter % DIG_TEX_COUNT;

                if ((int)fShowInter >= DIG_TEX_COUNT)
                {
                    finishShow = true;
                }
            }

            // The glow keeps moving after the reveal for as long as the window has focus.
            if (digMaterials != null)
            {
                digMaterials.SetFloat("_LightPos", Time.time * 0.5f);
            }
        }
    }

    public void Draw()
    {
        if (gdata != null && gdata.isShow)
        {
            // The group starts at the window origin, so all layout rects are window-relative.
            GUI.BeginGroup(new Rect(gdata.x, gdata.y, gdata.width, gdata.height));

            Window(gdata.id);

            GUI.EndGroup();
        }
    }

    private void Window(int windowID)
    {
        GUI.DrawTexture(guiRes.rects[2], guiRes.images[2]);

        GUI.DrawTexture(guiRes.rects[17], guiRes.images[17]);

        if (GUI.Button(guiRes.rects[87], string.Empty, CommonStyle.closeBtnStyle))
        {
            GUIEvent(EVENT_CLOSE);
        }

        GUI.DrawTexture(guiRes.rects[3], guiRes.images[3]);

        GUI.DrawTexture(guiRes.rects[4], guiRes.images[4]);

        // The current flip frame stays drawn behind the revealed item.
        GUI.DrawTexture(guiRes.rects[6], CommonTexture2.DigShowTexs[iShowIndex]);

        if (toGetGoods != null && finishShow)
        {
            // The quality background is indexed directly by bQuality.
            GUI.DrawTexture(guiRes.rects[5], CommonTexture2.PropsColorBGSquare[(int)toGetGoods.bQuality]);

            // A common item draws its plain icon here even when a material is present.
            if (digMaterials == null || !isHighQualityProp) 
            { 
                GUI.DrawTexture(guiRes.rects[5], toGetGoods.icon);
            }
            else
            {
                UnityEngine.Graphics.DrawTexture(guiRes.rects[5], toGetGoods.icon, digMaterials);
            }
            GUI.DrawTexture(guiRes.rects[84], guiRes.images[84]);

            GUI.Label(guiRes.rects[37], toGetGoods.strName,CommonText.str16middleStyles[0]);

            GUI.Label(guiRes.rects[21], toGetGoods.NeedCount.ToString(), CommonText.str16middleStyles[0]);
        }

        if (finishShow)
        {
            // A dig is free while the used count is below the free allowance. With iFreeOneDigTime
            // 1 and iOneDigTime 0 the button reads as free; once iOneDigTime reaches 1, the price
            // is shown.
            if (DigManager.iOneDigTime >= DigManager.iFreeOneDigTime)
            {
                if (GUI.Button(guiRes.rects[11], string.Empty, CommonStyle.orangeSquareBtnStyle))
                {
                    GUIEvent(EVENT_ONE_DIG);
                }
                GUI.DrawTexture(guiRes.rects[13], guiRes.images[13]);

                GUI.Label(guiRes.rects[15], DigManager.iOneDigPrice.ToString(), CommonText.str30rightStyles[0]);
            }
            else
            {
                if (GUI.Button(guiRes.rects[11], S._("免费"), CommonStyle.orangeSquareBtnStyle))
                {
                    GUIEvent(EVENT_ONE_DIG);
                }
            }

            if (DigManager.iTenDigTime >= DigManager.iFreeTenDigTime)
            {
                if (GUI.Button(guiRes.rects[12], string.Empty, CommonStyle.bigGreenSquareBtnStyle))
                {
                    GUIEvent(EVENT_TEN_DIG);
                }
                GUI.DrawTexture(guiRes.rects[14], guiRes.images[13]);

                GUI.Label(guiRes.rects[16], DigManager.iTenDigPrice.ToString(), CommonText.str30rightStyles[0]);

                // The image at rects[18] is drawn only alongside the paid ten-dig price.
                GUI.DrawTexture(guiRes.rects[18], guiRes.images[18]);
            }
            else
            {
                if (GUI.Button(guiRes.rects[12], S._("免费"), CommonStyle.bigGreenSquareBtnStyle))
                {
                    GUIEvent(EVENT_TEN_DIG);
                }
            }
        }
        else
        {
            // During the flip both buttons are drawn gray and their click results are discarded,
            // so no dig can start mid-animation.
            GUI.Button(guiRes.rects[11], string.Empty, CommonStyle.bigGrayBtnStyle);
            GUI.DrawTexture(guiRes.rects[13], guiRes.images[13]);
            GUI.Label(guiRes.rects[15], DigManager.iOneDigPrice.ToString(), CommonText.str30rightStyles[0]);

            GUI.Button(guiRes.rects[12], string.Empty, CommonStyle.bigGrayBtnStyle);
            GUI.DrawTexture(guiRes.rects[14], guiRes.images[13]);
            GUI.Label(guiRes.rects[16], DigManager.iTenDigPrice.ToString(), CommonText.str30rightStyles[0]);
            GUI.DrawTexture(guiRes.rects[18], guiRes.images[18]);
        }

        GUI.Label(guiRes.rects[19], S._("挖宝一次"), CommonText.str24middleStyles[0]);
        GUI.Label(guiRes.rects[20], S._("挖宝十次"), CommonText.str24middleStyles[0]);
    }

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
            case EVENT_CLOSE:
                Control.guiManager.CloseGUI(gdata.id);
                break;
            // A single dig leaves this window open, while a ten dig closes it right after calling
            // DigManager.TenDig.
            case EVENT_ONE_DIG:
                DigManager.OneDig();
                break;
            case EVENT_TEN_DIG:
                DigManager.TenDig();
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

    /// <summary>
    /// Replaces the shown item and restarts the reveal. It releases the old icon, loads the new
    /// one, passes the new item to HandleGetGoods and then rewinds the animation.
    /// </summary>
    public void ResetGoods(Goods goods)
    {
        // 清理icon引用
        if (toGetGoods != null)
        {
            toGetGoods.LoadIcon(true);
        }

        toGetGoods = goods;

        toGetGoods.LoadIcon(false);

        // 添加到道具
        Props[] props = null;
        toGetGoods.HandleGetGoods(ref props, 1, false);

        // Rewinding fShowInter restarts the flip; iShowIndex is recomputed on the next Action.
        finishShow = false;
        fShowInter = 0;

        if (toGetGoods != null)
        {
            // Recomputed for every item, so a common item shown after a rare one flips faster and
            // gets no glow or sound.
            isHighQualityProp = toGetGoods.bQuality >= 2;

            if (isHighQualityProp)
            {
                Control.audioManager.PlaySound("ui/wabao_huode_gaopin", 0f, 0f);

                // The glow material is only created when missing and is kept for common items too;
                // Draw glows only a rare item.
                if (digMaterials == null)
                {
                    digMaterials = new Material(Shader.Find("TalraLia/UI Effect/HighLight"));
                    digMaterials.SetFloat("_LightWidth", 0.5f);
                    digMaterials.SetFloat("_LightPower", 1.5f);
                    digMaterials.SetColor("_LightColor", color);
                    digMaterials.SetFloat("_LightAngel", -30.2f);
                }
            }
        }

    }
}
