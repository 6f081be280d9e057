/// <summary>
/// Localisation: the texts are written in Chinese and no translation table ships, so every
/// language shows the text as written.
/// </summary>
public static class S
{
    public static string _(string text)
    {
        return text;
    }
}
