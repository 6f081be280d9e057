/// <summary>
/// TenDigAwardGUI's event types, below 101 so each plays the click sound.
/// </summary>
public enum ClickButtonType
{
    Close = 0,
    OneDig,
    TenDig,
    DigProp,
}
