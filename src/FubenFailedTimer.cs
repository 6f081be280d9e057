/// <summary>
/// Started when a level is lost: after its time the failure screen opens in place of the relive
/// window of a death just before.
/// </summary>
public class FubenFailedTimer : EventTimer
{
    public FubenFailedTimer(float time, bool pause_stop) : base(time, pause_stop)
    {
    }

    protected override void TimeOut()
    {
        Control.guiManager.CloseGUI((int)GUIType.PlayerRelieve);
        Control.guiManager.OpenGUI(new CompleteFubenGUI(false));
    }
}
