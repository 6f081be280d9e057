using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Runtime.CompilerServices;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// The shared test harness: starts the game in the engine stand-in and plays it as a player
/// would, by frames and by clicks on what the last repaint drew. The server stand-in runs once on
/// a free loopback port for the whole run; saves go to a temporary PlayerPrefs file.
/// </summary>
public static class Play
{
    private const int MAX_FRAMES = 600;
    private static bool bServer;
    public static readonly string PrefsFile = Path.Combine(Path.GetTempPath(), "game-tests-" + Environment.ProcessId, "PlayerPrefs.txt");

    // Before any test touches Config or PlayerPrefs.
    [ModuleInitializer]
    internal static void Setup()
    {
        string strDir = Directory.CreateDirectory(Path.GetDirectoryName(PrefsFile)).FullName;
        AppDomain.CurrentDomain.ProcessExit += (s, e) => Directory.Delete(strDir, true);
        Environment.SetEnvironmentVariable("PLAYERPREFS_FILE", PrefsFile);
        // A free loopback port, so test runs side by side do not collide.
        TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
        probe.Start();
        int iPort = ((IPEndPoint)probe.LocalEndpoint).Port;
        probe.Stop();
        Environment.SetEnvironmentVariable("GAME_SERVER_URL", "http://127.0.0.1:" + iPort + "/");
    }

    // A new player: no save; runs until the story shows.
    public static void NewGame()
    {
        File.Delete(PrefsFile);
        Start();
        Until(() => Open(EGUIWindow.StoryGUI) && EngineLoop.Drawn.Count > 0, "the story");
    }

    // Starts again on the save; runs until the lobby shows.
    public static void Restart()
    {
        Start();
        Until(() => Open(EGUIWindow.EWdt_MainGUI) && EngineLoop.Drawn.Count > 0, "the lobby");
    }

    public static void SkipStory()
    {
        ClickText(CommonStyle.closeBtnStyle.name);
        Until(() => Open(EGUIWindow.EWdt_MainGUI), "the lobby");
        Frames(2);
    }

    // Clicks the centre of the topmost button or label of the last repaint with this text.
    public static void ClickText(string text)
    {
        EngineLoop.DrawItem d = Find(text);
        Assert.True(d != null, "\"" + text + "\" is not on the screen:\n" + EngineLoop.ScreenText());
        EngineLoop.Click(d.rect.x + d.rect.width / 2, d.rect.y + d.rect.height / 2);
    }

    public static bool Has(string text)
    {
        return Find(text) != null;
    }

    // The economic bar shows the record's coins and ingots.
    public static bool ShowsMoney()
    {
        Record r = PlayerManager.currRecord;
        return string.Join(" ", EngineLoop.Drawn.Where(d => d.kind == "label" && d.rect.y == 4).Select(d => d.text)) == r.Coins + " " + r.Ingot;
    }

    // Whether MainGUI's marker is drawn on the corner of the lobby button with this texture. It
    // blinks out (alpha 0) on one frame a second, so a miss is checked again on the next frame.
    public static bool Marked(string button)
    {
        Rect b = Find(button).rect;
        Func<bool> drawn = () => EngineLoop.Drawn.Any(d => d.text == "ui_main_marker" && b.Contains(new Vector2(d.rect.x + d.rect.width / 2, d.rect.y + d.rect.height / 2)));
        if (drawn())
            return true;
        Frames(1);
        return drawn();
    }

    public static void Frames(int n)
    {
        EngineLoop.Frames(n);
    }

    public static void Wait(float seconds)
    {
        EngineLoop.Wait(seconds);
    }

    private static void Start()
    {
        if (!bServer)
        {
            bServer = true;
            GameServer.Start(Config.serverUrl, "GIFT888 A 2099-12-31 1001:2,1:500", "GIFT999 A 2099-12-31 2:50",
                             "OLD2013 B 2013-12-31 1:100");
            AppDomain.CurrentDomain.ProcessExit += (s, e) => GameServer.Stop();
        }
        EngineLoop.Reset();
        // A new process would start without the exit question a quitting test left open.
        ExitGameGUI.ShowExitQuestion = false;
        new GameObject("Control").AddComponent<Control>();
    }

    // A button or label first; else a texture of that name (image-only buttons lie on one).
    private static EngineLoop.DrawItem Find(string text)
    {
        return EngineLoop.Drawn.LastOrDefault(d => d.kind != "texture" && d.text == text)
            ?? EngineLoop.Drawn.LastOrDefault(d => d.text == text);
    }

    private static bool Open(EGUIWindow id)
    {
        return Control.guiManager.FindGUI((int)id) != null;
    }

    private static void Until(Func<bool> done, string what)
    {
        for (int i = 0; i < MAX_FRAMES && !done(); i++)
            EngineLoop.Frame();
        Assert.True(done(), "no " + what + " after " + MAX_FRAMES + " frames:\n" + EngineLoop.ScreenText());
    }
}
