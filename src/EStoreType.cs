/// <summary>
/// The store's tabs; the value indexes the tab art, so it stays within StoreGUI's four slots.
/// </summary>
public enum EStoreType
{
    EGift = 0,
    EProps = 1,
    EIngot = 2,
    EDebris = 3,
}
