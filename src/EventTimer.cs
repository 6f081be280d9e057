using UnityEngine;

/// <summary>
/// A one-shot timer run by EventTimerManager: after fTime seconds it calls TimeOut once. With
/// bPauseStop the time stands still while the game is paused.
/// </summary>
public abstract class EventTimer
{
    protected float fTime;
    protected bool bPauseStop;

    public EventTimer(float time, bool pause_stop)
    {
        fTime = time;
        bPauseStop = pause_stop;
    }

    /// <summary>
    /// Returns true once the timer has run out and fired.
    /// </summary>
    public virtual bool Update(float delta)
    {
        if (bPauseStop && Control.IsPause)
            return false;
        fTime -= delta;
        if (fTime > 0)
            return false;
        TimeOut();
        return true;
    }

    protected abstract void TimeOut();
}
