/// <summary>
/// Window ids of the player attribute screen and the relive window; the values are EGUIWindow's.
/// </summary>
public enum GUIType
{
    PlayerAttr = EGUIWindow.PlayerAttrGUI,
    PlayerRelieve = EGUIWindow.PlayerRelieveGUI,
}
