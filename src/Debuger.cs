using System;

/// <summary>
/// The game's log, written to standard error; safe from the network threads.
/// </summary>
public static class Debuger
{
    private static object lockObj = new object();

    public static void Log(string text)
    {
        lock (lockObj)
        {
            Console.Error.WriteLine("[Log] " + text);
        }
    }

    public static void LogError(string text)
    {
        lock (lockObj)
        {
            Console.Error.WriteLine("[Error] " + text);
        }
    }
}
