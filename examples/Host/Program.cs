using System;
using System.Globalization;
using System.Text;
using UnityEngine;

/// <summary>
/// What the Unity player does for the game: creates the GameObject with Control, starts the
/// server stand-in and runs frames of 1/30 s, driven by commands read one a line from standard
/// input: frames N, wait SECONDS, click X Y, press X Y, release, key escape, screen, quit.
/// </summary>
public static class Program
{
    public static int Main()
    {
        // Passing false means no byte-order mark is written, so a reader of standard output
        // doesn't get stray bytes before the first screen text.
        Console.OutputEncoding = new UTF8Encoding(false);
        Console.InputEncoding = new UTF8Encoding(false);
        EngineLoop.LogExceptions = true;
        GameServer.Start(Config.serverUrl, "GIFT888 A 2099-12-31 1001:2,1:500", "GIFT999 A 2099-12-31 2:50",
                         "OLD2013 B 2013-12-31 1:100");
        try
        {
            // Control must exist before the first command, so that "frames" has the game's
            // component to run.
            new GameObject("Control").AddComponent<Control>();
            string strLine;
            while (!EngineLoop.QuitRequested && (strLine = Console.ReadLine()) != null)
            {
                // A null separator splits on any whitespace, and RemoveEmptyEntries drops the
                // gaps. For example, "click   10 20" gives ["click", "10", "20"], and a blank line
                // gives no arguments.
                string[] args = strLine.Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
                if (args.Length == 0)
                    continue;
                if (args[0] == "quit")
                    break;
                try
                {
                    Run(args);
                }
                catch (Exception e)
                {
                    // An exception from one command is reported here, such as a missing argument
                    // or a number that doesn't parse, and the next line is still read.
                    Console.Error.WriteLine(e);
                }
            }
            // Runs after "quit", after end of input and after EngineLoop's own quit request alike.
            EngineLoop.Quit();
        }
        finally
        {
            GameServer.Stop();
        }
        return 0;
    }

    private static void Run(string[] args)
    {
        switch (args[0])
        {
            case "frames":
                // The frame count must be a whole number, so "frames 1.5" throws and is reported
                // by Main.
                EngineLoop.Frames(int.Parse(args[1]));
                break;
            case "wait":
                EngineLoop.Wait(Num(args[1]));
                break;
            case "click":
                EngineLoop.Click(Num(args[1]), Num(args[2]));
                break;
            case "press":
                EngineLoop.Press(Num(args[1]), Num(args[2]));
                break;
            case "release":
                EngineLoop.Release();
                break;
            case "key":
                if (args[1] == "escape")
                    EngineLoop.Key(KeyCode.Escape);
                else
                    Console.Error.WriteLine("unknown key: " + args[1]);
                break;
            case "screen":
                Console.Write(EngineLoop.ScreenText());
                // Flushing hands the whole screen text to a reader on a pipe before the next
                // command is read.
                Console.Out.Flush();
                break;
            default:
                Console.Error.WriteLine("unknown command: " + string.Join(" ", args));
                break;
        }
    }

    private static float Num(string s)
    {
        // With the invariant culture, "0.5" parses the same whatever the machine's locale,
        // including one that uses a comma for decimals.
        return float.Parse(s, CultureInfo.InvariantCulture);
    }
}
