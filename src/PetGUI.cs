/*
 * Lists up to four owned pets, each with its place in PetManager.pets, and lets the player add a
 * pet to that order, take it out, or move it to the front. Init copies the owned pets once, so the
 * rows keep that list until the window is rebuilt. The battle order, by contrast, is read afresh
 * on each GUI pass. A row's button stores its index in iClickIndex and calls GUIEvent, which acts
 * only while the window has focus, input is on and the guide allows it.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 宠物界面: the owned pets and the battle order; a pet is sent into battle or rested, and one in
/// the order can be made the first, the one brought into a level.
/// </summary>
public class PetGUI : IGUI
{
    private const int EVENT_CLOSE = 0;
    private const int EVENT_BATTLE = 1;
    private const int EVENT_FIRST = 2;
    /// <summary>
    /// Rows beyond this count are not drawn; row i uses rects 10+i, 20+i, 30+i, 40+i and 50+i.
    /// </summary>
    private const int MAX_ROW = 4;

    private GUIResource guiRes;
    private GuiData gdata;
    private List<BattlePet> owned = new List<BattlePet>();
    /// <summary>
    /// This is an index into owned, not into the battle order; it is set just before GUIEvent reads
    /// it.
    /// </summary>
    private int iClickIndex;

    /// <summary>
    /// The flag is not used by this screen.
    /// </summary>
    public PetGUI(bool flag)
    {
    }

    public void Init()
    {
        gdata = new GuiData();
        gdata.isShow = false;
        gdata.id = (int)EGUIWindow.PetGUI;
        guiRes = new GUIResource("PetGUI");
        gdata.width = guiRes.width;
        gdata.height = guiRes.height;
        gdata.x = guiRes.ox;
        gdata.y = guiRes.oy;
        foreach (BattlePet pet in PetManager.allPets)
        {
            if (pet.isOwned)
                owned.Add(pet);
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
        GUI.Label(guiRes.rects[3], S._("宠物"), CommonText.str24middleStyles[0]);
        string order = string.Empty;
        foreach (BattlePet pet in PetManager.pets)
        {
            // Names are joined with " > ": pets A then B give "A > B".
            order += (order == string.Empty ? "" : " > ") + pet.strName;
        }
        GUI.Label(guiRes.rects[4], string.Format(S._("出战顺序: {0}"), order), CommonText.str20leftStyles[0]);
        if (GUI.Button(guiRes.rects[5], S._("关闭"), CommonStyle.orangeSquareBtnStyle))
        {
            GUIEvent(EVENT_CLOSE);
        }

        for (int i = 0; i < owned.Count && i < MAX_ROW; i++)
        {
            BattlePet pet = owned[i];
            // A value of -1 means the pet is resting; otherwise 0 is the first pet in battle,
            // shown as place 1.
            int index = PetManager.pets.IndexOf(pet);
            GUI.DrawTexture(guiRes.rects[10 + i], pet.texPhoto);
            GUI.Label(guiRes.rects[20 + i], string.Format(S._("{0} 生命:{1} 攻击:{2}"), pet.strName, pet.iMaxHp, pet.iAttack), CommonText.str20leftStyles[0]);
            GUI.Label(guiRes.rects[30 + i], index < 0 ? S._("休息中") : string.Format(S._("第{0}位"), index + 1), CommonText.str18middleStyles[0]);
            if (GUI.Button(guiRes.rects[40 + i], index < 0 ? S._("出战") : S._("休息"), CommonStyle.greenSquareBtnStyle))
            {
                iClickIndex = i;
                GUIEvent(EVENT_BATTLE);
            }
            // The first pet gets no front button, since it already leads.
            if (index > 0 && GUI.Button(guiRes.rects[50 + i], S._("首发"), CommonStyle.orangeSquareBtnStyle))
            {
                iClickIndex = i;
                GUIEvent(EVENT_FIRST);
            }
        }
    }

    public void GUIEvent(int eventType)
    {
        if (!gdata.isFocus || !Control.inputManager.GetState())
            return;
        if (!Control.myGuideManager.CanTriggerUiEvent())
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
            case EVENT_BATTLE:
                {
                    BattlePet pet = owned[iClickIndex];
                    // Sends the pet into battle when it is not in the order and rests it when it
                    // is; a false return opens a two-second tip saying the battle slots are full.
                    if (!PetManager.SetBattle(pet.iPetId, !PetManager.pets.Contains(pet)))
                    {
                        Control.guiManager.OpenGUI(new TipsInfoGUI(2f, S._("出战宠物已满"), false, null));
                    }
                    break;
                }
            case EVENT_FIRST:
                // Passes the pet's index in the battle order, which the front button offers only
                // when that index is above 0.
                PetManager.ChangeCurrBattlePet(PetManager.pets.IndexOf(owned[iClickIndex]));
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
}
