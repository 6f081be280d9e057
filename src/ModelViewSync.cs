using System.Collections.Generic;

/// <summary>
/// A request to build a hero model for a window's preview (MainGUI): the asset manager builds it,
/// zooms it by fSize and hands it to the window iInGUI.
/// </summary>
public class ModelViewSync
{
    public string strName;
    public string strModelName;
    public Dictionary<string, CharacterElement> elements;
    public int iInGUI;
    public float fSize;
}
