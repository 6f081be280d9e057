/// <summary>
/// StoreGUI's event types; the close button sends 0.
/// </summary>
public enum EConstGUI
{
    IndexBack = 0,
    IndexTab,
    IndexRight,
    IndexLeft,
    IndexNDRight,
    IndexNDLeft,
    IndexBuy,
}
