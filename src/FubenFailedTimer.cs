/// <summary>
/// Started when a level is lost: after its time the failure screen opens.
/// </summary>
public class FubenFailedTimer : EventTimer
{
    public FubenFailedTimer(float time, bool pause_stop) : base(time, pause_stop)
    {
    }

    protected override void TimeOut()
    {
        Control.guiManager.OpenGUI(new CompleteFubenGUI(false));
    }
}
