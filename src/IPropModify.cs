/// <summary>
/// A window that refreshes itself when the player's props change; GUIManager.PropModify calls it.
/// </summary>
public interface IPropModify
{
    void PropModifyEvent();
}
