using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Runs the level's event timers (slow motion, failure, player death) once a frame from Control.
/// Clear drops them all when a scene is freed.
/// </summary>
public class EventTimerManager
{
    private List<EventTimer> timers = new List<EventTimer>();

    public void Add(EventTimer timer)
    {
        timers.Add(timer);
    }

    public void Clear()
    {
        timers.Clear();
        // A slow motion cut short by leaving the level must not block the next level's one.
        SceneManager.isSlowMotion = false;
    }

    public void Update()
    {
        // A firing timer may clear the list or add a new timer, so the pass runs on a copy.
        EventTimer[] current = timers.ToArray();
        for (int i = 0; i < current.Length; i++)
        {
            if (timers.Contains(current[i]) && current[i].Update(Time.deltaTime))
            {
                timers.Remove(current[i]);
            }
        }
    }
}
