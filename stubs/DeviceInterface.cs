// Stands in for the phone platform SDK (level, store and exit hooks of the publisher's SDK).
/// <summary>
/// Platform hooks: each call is logged; ExitSDK ends the game.
/// </summary>
public static class DeviceInterface
{
    public static void ToLevel(int iType, string strName)
    {
        Debuger.Log("DeviceInterface.ToLevel " + iType + " " + strName);
    }

    public static void ExitLevel(int iType, string strName, bool bFinish)
    {
        Debuger.Log("DeviceInterface.ExitLevel " + iType + " " + strName + " " + bFinish);
    }

    public static void ToStore()
    {
        Debuger.Log("DeviceInterface.ToStore");
    }

    public static void ExitStore()
    {
        Debuger.Log("DeviceInterface.ExitStore");
    }

    public static void ExitSDK()
    {
        Debuger.Log("DeviceInterface.ExitSDK");
        Control.QuitGame();
    }
}
