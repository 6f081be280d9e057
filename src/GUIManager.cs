using UnityEngine;
using System.Collections.Generic;
using System.Threading;

/// <summary>
/// Keeps the open windows as a stack: the newest is drawn last and holds the focus. Closing is
/// put off until the running Action or Draw pass ends, because screens go on using their data
/// after closing themselves. Opens from worker threads wait for the main loop.
/// </summary>
public class GUIManager
{
    /// <summary>
    /// Matrix of the scene-level UI; identity, as Utils.scaleX and scaleY are 1.
    /// </summary>
    public static Matrix4x4 gui_matrix = Matrix4x4.identity;

    private static Texture2D blackBG = Resource.LoadUI("ui_black_bg", typeof(Texture2D)) as Texture2D;

    public List<GUIResource> guiResources = new List<GUIResource>();

    /// <summary>
    /// The last event type a screen handled, recorded before its guide check.
    /// </summary>
    public int currentGUIEventType;

    private List<IGUI> guiList = new List<IGUI>();
    private List<IGUI> closingList = new List<IGUI>();
    private List<IGUI> pendingOpen = new List<IGUI>();
    private int iPassDepth;
    private int iMainThreadId;

    public GUIManager()
    {
        iMainThreadId = Thread.CurrentThread.ManagedThreadId;
    }

    public void OpenGUI(IGUI gui)
    {
        if (Thread.CurrentThread.ManagedThreadId != iMainThreadId)
        {
            lock (pendingOpen)
            {
                pendingOpen.Add(gui);
            }
            return;
        }

        gui.Init();
        // In the stack before Open, so a window its Open opens goes above it.
        guiList.Add(gui);
        gui.SetGUIResourceList();
        gui.Open();
        ResetFocus();
    }

    /// <summary>
    /// Closes the oldest open window with this id.
    /// </summary>
    public void CloseGUI(int id)
    {
        RunPendingOpen();
        IGUI gui = Find(id);
        if (gui == null)
        {
            return;
        }
        closingList.Add(gui);
        if (iPassDepth == 0)
        {
            RunClose();
        }
        else
        {
            ResetFocus();
        }
    }

    public void CloseAllGUI()
    {
        RunPendingOpen();
        foreach (IGUI gui in guiList)
        {
            if (!closingList.Contains(gui))
            {
                closingList.Add(gui);
            }
        }
        if (iPassDepth == 0)
        {
            RunClose();
        }
    }

    /// <summary>
    /// Sees windows queued by other threads too: they are opened first.
    /// </summary>
    public IGUI FindGUI(int id)
    {
        RunPendingOpen();
        return Find(id);
    }

    /// <summary>
    /// Tips do not count: they only float over the screen.
    /// </summary>
    public bool IsHaveOpenGUI()
    {
        RunPendingOpen();
        foreach (IGUI gui in guiList)
        {
            if (!closingList.Contains(gui) && !IsTip(gui))
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Called by PropsManager whenever the player's props change.
    /// </summary>
    public void PropModify()
    {
        foreach (IGUI gui in guiList.ToArray())
        {
            if (gui is IPropModify && !closingList.Contains(gui))
            {
                ((IPropModify)gui).PropModifyEvent();
            }
        }
    }

    /// <summary>
    /// Per frame, from Control.Update: every open window's Action, focused or not.
    /// </summary>
    public void Action()
    {
        RunPendingOpen();
        iPassDepth++;
        foreach (IGUI gui in guiList.ToArray())
        {
            if (!closingList.Contains(gui))
            {
                gui.Action();
            }
        }
        iPassDepth--;
        if (iPassDepth == 0)
        {
            RunClose();
        }
    }

    /// <summary>
    /// Per GUI pass, from Control.OnGUI: draws bottom up. Outside Repaint only the focused window
    /// draws, so a covered window's button cannot take the click meant for the top one. A shown
    /// window may ask for a black backdrop beneath it and for the economic bar above all.
    /// </summary>
    public void Draw()
    {
        bool isRepaint = Event.current.type == EventType.Repaint;
        bool isEconomic = false;
        iPassDepth++;
        foreach (IGUI gui in guiList.ToArray())
        {
            if (closingList.Contains(gui))
            {
                continue;
            }
            GuiData data = gui.GetGUIData();
            if (isRepaint || data.isFocus)
            {
                if (data.isShow && data.isShowBlack)
                {
                    GUI.DrawTexture(new Rect(0, 0, Screen.width, Screen.height), blackBG);
                }
                gui.Draw();
            }
            isEconomic |= data.isShow && data.isDrawEconomic;
        }
        if (isEconomic)
        {
            DrawEconomic();
        }
        iPassDepth--;
        if (iPassDepth == 0)
        {
            RunClose();
        }
    }

    /// <summary>
    /// The record's coins and ingots, each beside its icon, at the top of the screen.
    /// </summary>
    private void DrawEconomic()
    {
        GUI.DrawTexture(new Rect(600, 4, 32, 32), CommonTexture2.EconomicIcon[(byte)StoreData.EConsumeType.ECoins]);
        GUI.Label(new Rect(636, 4, 120, 32), PlayerManager.currRecord.Coins.ToString(), CommonText.str20leftStyles[0]);
        GUI.DrawTexture(new Rect(760, 4, 32, 32), CommonTexture2.EconomicIcon[(byte)StoreData.EConsumeType.EIngot]);
        GUI.Label(new Rect(796, 4, 120, 32), PlayerManager.currRecord.Ingot.ToString(), CommonText.str20leftStyles[0]);
    }

    private IGUI Find(int id)
    {
        foreach (IGUI gui in guiList)
        {
            if (!closingList.Contains(gui) && gui.GetGUIData().id == id)
            {
                return gui;
            }
        }
        return null;
    }

    private static bool IsTip(IGUI gui)
    {
        return gui.GetGUIData().id == (int)GUIID.TIPS_INFO_GUI;
    }

    private void RunPendingOpen()
    {
        if (Thread.CurrentThread.ManagedThreadId != iMainThreadId)
        {
            return;
        }
        IGUI[] toOpen;
        lock (pendingOpen)
        {
            toOpen = pendingOpen.ToArray();
            pendingOpen.Clear();
        }
        foreach (IGUI gui in toOpen)
        {
            OpenGUI(gui);
        }
    }

    private void RunClose()
    {
        if (closingList.Count == 0)
        {
            return;
        }
        // A Close that closes another window only queues it; the loop takes it next.
        iPassDepth++;
        while (closingList.Count > 0)
        {
            IGUI gui = closingList[0];
            closingList.RemoveAt(0);
            guiList.Remove(gui);
            gui.Close();
        }
        iPassDepth--;
        ResetFocus();
    }

    /// <summary>
    /// The highest window that is neither closing nor a tip gets the focus, the others lose it.
    /// </summary>
    private void ResetFocus()
    {
        IGUI top = null;
        foreach (IGUI gui in guiList)
        {
            if (!closingList.Contains(gui) && !IsTip(gui))
            {
                top = gui;
            }
        }
        foreach (IGUI gui in guiList)
        {
            if (!closingList.Contains(gui))
            {
                gui.SetFoucs(gui == top);
            }
        }
    }
}
