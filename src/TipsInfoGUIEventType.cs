/// <summary>
/// TipsInfoGUI's event types.
/// </summary>
public enum TipsInfoGUIEventType
{
    CLOSE = 0,
}
