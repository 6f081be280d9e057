/*
 * Plays the start-up flow from a fresh game. A new player gets the story instead of the main
 * window, and skipping the story reaches the game loop. The back key opens a pause dialog that
 * cancel dismisses; confirm saves to the prefs file and requests a quit. Play.Restart then loads
 * that save straight into the lobby.
 */
using System.IO;
using UnityEngine;
using Xunit;

/// <summary>
/// The start as a player meets it: the story for a new player, the lobby, leaving through the
/// back key, and the saved game on the next start.
/// </summary>
public class StartTests
{
    [Fact]
    public void NewPlayerSeesTheStoryThenTheLobby()
    {
        Play.NewGame();
        Assert.False(Control.isHadBeginGame);
        // The main window does not exist until the story has been skipped.
        Assert.Null(Control.guiManager.FindGUI((int)EGUIWindow.EWdt_MainGUI));

        Play.SkipStory();
        Assert.True(Control.isHadBeginGame);
        Assert.Equal(Control.STATUS_GAMELOOP, Control.gameStatus);
        Assert.True(Play.ShowsMoney());
    }

    [Fact]
    public void BackKeyAsksAndCancelGoesOn()
    {
        Play.NewGame();
        Play.SkipStory();
        EngineLoop.Key(KeyCode.Escape);
        // Two frames are given for the key press to be handled and the dialog drawn.
        Play.Frames(2);
        Assert.True(Play.Has("确定要离开游戏?"));
        Assert.True(Control.IsPause);

        Play.ClickText("取消");
        Play.Frames(1);
        Assert.False(Play.Has("确定要离开游戏?"));
        Assert.False(Control.IsPause);
        Assert.False(EngineLoop.QuitRequested);
    }

    [Fact]
    public void ConfirmSavesAndTheNextStartOpensTheLobby()
    {
        Play.NewGame();
        Play.SkipStory();
        PlayerManager.currRecord.Coins += 123;
        int iCoins = PlayerManager.currRecord.Coins;
        EngineLoop.Key(KeyCode.Escape);
        Play.Frames(2);
        Play.ClickText("确定");
        Assert.True(EngineLoop.QuitRequested);
        // Checks that the player data key reached the prefs file on disk, not just memory.
        Assert.Contains(RecordId.PLAYER_ATTR_DATA, File.ReadAllText(Play.PrefsFile));

        Play.Restart();
        Assert.True(Control.isHadBeginGame);
        // A restart with a saved game skips the story window.
        Assert.Null(Control.guiManager.FindGUI((int)EGUIWindow.StoryGUI));
        Assert.Equal(iCoins, PlayerManager.currRecord.Coins);
    }
}
