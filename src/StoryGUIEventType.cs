/// <summary>
/// StoryGUI_EN's event types; PLAY closes the story and begins the game, as StoryGUI's 0 does.
/// </summary>
public enum StoryGUIEventType
{
    PLAY = 0,
}
