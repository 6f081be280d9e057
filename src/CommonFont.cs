using UnityEngine;

/// <summary>
/// The game's font and its common sizes.
/// </summary>
public static class CommonFont
{
    public static Font commonFont = new Font { name = "commonFont" };
    public static int Size22 = (int)(22 * Utils.scaleY);
}
