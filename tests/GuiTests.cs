/*
 * Tests of the GUI manager's window stack. A fake window, Win, records focus, closes, prop
 * notifications and the thread Init ran on. Its Action writes an "action" entry, runs a test hook,
 * then reads its own data for an "after" entry. If a window were torn down in the middle of a
 * pass, that last read would throw. This lets the tests show that closes from inside a pass wait
 * for the pass to end. Every window writes to one shared log, so the order of entries is the order
 * of calls. A last test clicks through the real lobby and checks which window each button opens.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using UnityEngine;
using Xunit;

/// <summary>
/// The lobby as a player uses it, and the window stack rules it rests on.
/// </summary>
public class GuiTests
{
    /// <summary>
    /// A window that records what the manager does to it; hooks let a test act from inside.
    /// </summary>
    private class Win : IGUI, IPropModify
    {
        /// <summary>
        /// Created in Init and dropped in Close, so null means the manager has not yet initialised
        /// the window or has already closed it.
        /// </summary>
        public GuiData gdata;
        public int id;
        public List<string> log;
        public System.Action onOpen;
        public System.Action onAction;
        /// <summary>
        /// Thread id that Init ran on; a queued open from another thread must still be initialised
        /// on the main thread.
        /// </summary>
        public int iInitThread;
        public int iClosed;
        public int iPropModified;

        public Win(int id, List<string> log)
        {
            this.id = id;
            this.log = log;
        }

        public void Init()
        {
            // Init, not the constructor, creates the data; the thread test relies on it staying
            // null until the manager runs Init.
            gdata = new GuiData();
            gdata.id = id;
            iInitThread = Thread.CurrentThread.ManagedThreadId;
        }

        public void Open()
        {
            gdata.isShow = true;
            if (onOpen != null) onOpen();
        }

        public void Close()
        {
            iClosed++;
            // Dropping the data makes any later Action throw, which is how a close that came too
            // early would show.
            gdata = null;
        }

        public void Action()
        {
            log.Add("action " + id);
            if (onAction != null) onAction();
            // Still running after a close from inside: the data must be there.
            log.Add("after " + gdata.id);
        }

        public void Draw() { log.Add("draw " + id); }
        public void GUIEvent(int eventType) { }
        /// <summary>
        /// Focus lives in the window's data; the manager sets it only through this call.
        /// </summary>
        public void SetFoucs(bool ok) { gdata.isFocus = ok; }
        public int CurrentClickButton() { return 0; }
        public void DrawHintBox(Rect targetposition, bool showme, HintType type) { }
        public GuiData GetGUIData() { return gdata; }
        public void SetGUIResourceList() { }
        public void PropModifyEvent() { iPropModified++; }
    }

    /// <summary>
    /// xUnit builds a new test class instance for each test, so each test starts with an empty log.
    /// </summary>
    private readonly List<string> log = new List<string>();

    private Win Open(GUIManager m, int id)
    {
        Win w = new Win(id, log);
        m.OpenGUI(w);
        return w;
    }

    [Fact]
    public void NewWindowGoesOnTopWithFocusAndClosingGivesFocusBack()
    {
        GUIManager m = new GUIManager();
        Win a = Open(m, 10);
        Win b = Open(m, 11);
        Assert.True(b.gdata.isFocus);
        Assert.False(a.gdata.isFocus);
        m.Action();
        // Action runs windows bottom to top: 10 finishes its whole pass before 11 starts.
        Assert.Equal(new[] { "action 10", "after 10", "action 11", "after 11" }, log);

        // Closing a covered window leaves the top its focus; closing the top hands it down.
        Win c = Open(m, 12);
        // 11 is covered by 12, so closing it leaves 12 focused; closing 12 then hands focus down
        // to 10.
        m.CloseGUI(11);
        Assert.Equal(1, b.iClosed);
        Assert.True(c.gdata.isFocus);
        m.CloseGUI(12);
        Assert.True(a.gdata.isFocus);
        Assert.Same(a, m.FindGUI(10));
        Assert.Null(m.FindGUI(12));

        // The oldest of two windows with one id closes first.
        Win a2 = Open(m, 10);
        // Two windows share id 10; CloseGUI closes the older one, a, and FindGUI then finds a2.
        m.CloseGUI(10);
        Assert.Equal(1, a.iClosed);
        Assert.Same(a2, m.FindGUI(10));
        m.CloseAllGUI();
        Assert.Equal(1, a2.iClosed);
        Assert.False(m.IsHaveOpenGUI());
    }

    [Fact]
    public void CloseInsideAPassWaitsForThePassToEnd()
    {
        GUIManager m = new GUIManager();
        Win a = Open(m, 10);
        Win b = Open(m, 11);
        // a closes b, then b closes itself: b's own code still runs on its data, once.
        a.onAction = () => m.CloseGUI(11);
        b.onAction = () => m.CloseGUI(11);
        // Only 10 logs: 11, closed by a earlier in the same pass, is not run. Its Close runs once.
        m.Action();
        Assert.Equal(new[] { "action 10", "after 10" }, log);
        Assert.Equal(1, b.iClosed);
        Assert.True(a.gdata.isFocus);

        log.Clear();
        // a closes itself from inside its own Action. Its "after" entry still reads its data, so
        // its Close must wait for the pass to end.
        a.onAction = () => m.CloseGUI(10);
        m.Action();
        Assert.Equal(new[] { "action 10", "after 10" }, log);
        Assert.Equal(1, a.iClosed);
        // A second pass must not close a again.
        m.Action();
        Assert.Equal(1, a.iClosed);
    }

    [Fact]
    public void OpenFromOpenPutsTheInnerWindowOnTop()
    {
        GUIManager m = new GUIManager();
        Win inner = new Win(78, log);
        Win outer = new Win(8, log);
        // By the time outer's Open runs, FindGUI already finds outer. The window opened inside
        // Open ends up above it, with the focus.
        outer.onOpen = () =>
        {
            Assert.Same(outer, m.FindGUI(8));
            m.OpenGUI(inner);
        };
        m.OpenGUI(outer);
        Assert.True(inner.gdata.isFocus);
        Assert.False(outer.gdata.isFocus);
        m.CloseGUI(78);
        Assert.True(outer.gdata.isFocus);
    }

    [Fact]
    public void OpenFromAnotherThreadRunsOnTheMainLoop()
    {
        GUIManager m = new GUIManager();
        Win w = new Win(6, log);
        // OpenGUI from a worker thread only queues the window: Init has not run by the time the
        // thread ends.
        Thread t = new Thread(() => m.OpenGUI(w));
        t.Start();
        t.Join();
        Assert.Null(w.gdata);
        // FindGUI on the main thread sees the queued window.
        Assert.Same(w, m.FindGUI(6));
        // Init ran on this test thread, while FindGUI took in the queued window.
        Assert.Equal(Thread.CurrentThread.ManagedThreadId, w.iInitThread);

        Win w2 = new Win(18, log);
        t = new Thread(() => m.OpenGUI(w2));
        t.Start();
        t.Join();
        // Here an Action pass, not FindGUI, takes in the queued window and gives it focus.
        m.Action();
        Assert.True(w2.gdata.isFocus);
    }

    [Fact]
    public void TipsFloatWithoutFocusAndPropChangesReachOpenWindows()
    {
        GUIManager m = new GUIManager();
        Win a = Open(m, 10);
        // The tips window opens above 10 without taking focus, and it does not count as an open
        // window once 10 closes.
        Win tip = Open(m, (int)GUIID.TIPS_INFO_GUI);
        Assert.True(a.gdata.isFocus);
        Assert.False(tip.gdata.isFocus);
        m.CloseGUI(10);
        Assert.False(m.IsHaveOpenGUI());
        Win b = Open(m, 11);
        // Only open windows are told of a prop change; the closed 10 gets nothing.
        m.PropModify();
        Assert.Equal(1, b.iPropModified);
        Assert.Equal(0, a.iPropModified);
    }

    private static void ClickDrawn(string name)
    {
        // Latest drawn item with this text, clicked at its centre, as in the dig tests.
        EngineLoop.DrawItem d = EngineLoop.Drawn.LastOrDefault(x => x.text == name);
        Assert.True(d != null, name + " is not on the screen:\n" + EngineLoop.ScreenText());
        EngineLoop.Click(d.rect.x + d.rect.width / 2, d.rect.y + d.rect.height / 2);
    }

    [Fact]
    public void LobbyButtonsOpenTheirScreens()
    {
        Play.NewGame();
        Play.SkipStory();
        // Each lobby button's texture name and the window it must open; several buttons share a
        // window.
        var buttons = new (string, EGUIWindow)[]
        {
            ("ui_main_fight", EGUIWindow.ChooseFubenGUI),
            ("ui_main_head", EGUIWindow.FashionGUI),
            ("ui_main_cloth", EGUIWindow.FashionGUI),
            ("ui_main_weapon", EGUIWindow.FashionGUI),
            ("ui_main_skill", EGUIWindow.SkillGUI),
            ("ui_main_pet", EGUIWindow.PetGUI),
            ("ui_main_award", EGUIWindow.AwardGUI),
            ("ui_main_giftstore", EGUIWindow.StoreGUI),
            ("ui_main_dig", EGUIWindow.DigGUI),
            ("ui_main_vipgift", EGUIWindow.StoreGUI),
            ("ui_main_timegift", EGUIWindow.StoreGUI),
            ("ui_main_limitbuy", EGUIWindow.LGiftGUI),
        };
        foreach (var (tex, id) in buttons)
        {
            ClickDrawn(tex);
            Assert.True(Control.guiManager.FindGUI((int)id) != null, tex + " did not open " + id);
            Control.guiManager.CloseGUI((int)id);
            Play.Frames(1);
            // One frame after the close, the lobby's main window must have focus again before the
            // next button is tried.
            Assert.True(Control.guiManager.FindGUI((int)EGUIWindow.EWdt_MainGUI).GetGUIData().isFocus);
        }

        // Not yet open: a tip that rises and closes itself after 2 s.
        ClickDrawn("ui_main_notopen_middle");
        Play.Frames(1);
        Assert.True(Play.Has("暂未开放,敬请期待!"));
        // The tip must be gone after 2.1 s of game time.
        Play.Wait(2.1f);
        Assert.False(Play.Has("暂未开放,敬请期待!"));
    }
}
