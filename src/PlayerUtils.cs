using UnityEngine;

/// <summary>
/// Player storage. Save does not flush; PlayerPrefs.Save or quitting does.
/// </summary>
public static class PlayerUtils
{
    public static void Save(string key, string value)
    {
        PlayerPrefs.SetString(key, value);
    }

    public static string GetString(string key, string defaultValue)
    {
        return PlayerPrefs.GetString(key, defaultValue);
    }
}
