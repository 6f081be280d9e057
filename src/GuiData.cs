/// <summary>
/// State of one open window: its id, place, size and display flags.
/// </summary>
public class GuiData
{
    public int id;
    public bool isShow;
    public bool isFocus;
    public float x;
    public float y;
    public float width;
    public float height;
    public bool ForceShowScene;
    public bool isDrawEconomic;
    public bool isShowBlack;
    // -1 lets every event through; any other value allows only that event type.
    public int filterEvent = -1;
}
