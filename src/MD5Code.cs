/// <summary>
/// The flags read through Decode are saved as plain text, and nothing in the game encodes them, so
/// Decode gives back the text it is given.
/// </summary>
public static class MD5Code
{
    public static string Decode(string text)
    {
        return text;
    }
}
