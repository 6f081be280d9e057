// Stands in for the game's key decoder (Method_A.A_B), whose keys cannot be had here: it decodes nothing.
/// <summary>
/// Gives back the hidden key strings of the log signature. The stand-in returns the text it is given.
/// </summary>
public static class Method_A
{
    public static string A_B(string str)
    {
        return str;
    }
}
