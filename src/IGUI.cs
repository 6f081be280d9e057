using UnityEngine;

/// <summary>
/// A screen run by GUIManager: Init once, Open, then Action each frame and Draw each GUI pass
/// while open, Close once.
/// </summary>
public interface IGUI
{
    void Init();
    void Open();
    void Close();
    void Action();
    void Draw();
    void GUIEvent(int eventType);
    void SetFoucs(bool ok);
    int CurrentClickButton();
    void DrawHintBox(Rect targetposition, bool showme, HintType type);
    GuiData GetGUIData();
    void SetGUIResourceList();
}

/// <summary>
/// Where the guide's hint box points from its target.
/// </summary>
public enum HintType
{
    EUp,
    EDown,
    ELeft,
    ERight,
}
