using System;

/// <summary>
/// Settings of this installation: language (GAME_LANGUAGE=en for English, Chinese otherwise),
/// the server addresses (GAME_SERVER_URL, the PvP server below it), device and channel ids.
/// </summary>
public static class Config
{
    public const string LANGUAGE_EN = "en";
    public static string[] LANGUAGES = { "zh", LANGUAGE_EN };
    public static string language = Environment.GetEnvironmentVariable("GAME_LANGUAGE") == LANGUAGE_EN ? LANGUAGE_EN : LANGUAGES[0];

    public static string serverUrl = ServerUrl();
    public static string pvpServerUrl = serverUrl + "pvp/";

    public const string CHANNEL_MM = "mm";
    public static string CHANNEL_ID = "official";
    public static string CHANNEL_NO = "0";

    /// <summary>
    /// Numeric text (requests carry it unquoted), the same on every start of this machine.
    /// </summary>
    public static string DEVICE_ID = DeviceId();

    private static string ServerUrl()
    {
        string strUrl = Environment.GetEnvironmentVariable("GAME_SERVER_URL");
        if (string.IsNullOrEmpty(strUrl))
        {
            strUrl = "http://127.0.0.1:8123/";
        }
        return strUrl.EndsWith("/") ? strUrl : strUrl + "/";
    }

    private static string DeviceId()
    {
        uint hash = 2166136261;
        foreach (char c in Environment.MachineName + Environment.UserName)
        {
            hash = (hash ^ c) * 16777619;
        }
        return (hash % 900000000 + 100000000).ToString();
    }
}
