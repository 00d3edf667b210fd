/*
 * Every method passes straight through to the PlayerPrefs method of the same name, so keys,
 * storage and saving behave exactly as PlayerPrefs does.
 */
using UnityEngine;

/// <summary>
/// The game's saved values. They are kept through PlayerPrefs, so a missing key reads 0, 0.0 or an
/// empty string.
/// </summary>
public static class ProtectedPrefs
{
    public static bool HasKey(string key)
    {
        return PlayerPrefs.HasKey(key);
    }

    public static int GetInt(string key)
    {
        return PlayerPrefs.GetInt(key, 0);
    }

    public static void SetInt(string key, int value)
    {
        PlayerPrefs.SetInt(key, value);
    }

    public static float GetFloat(string key)
    {
        return PlayerPrefs.GetFloat(key, 0f);
    }

    public static void SetFloat(string key, float value)
    {
        PlayerPrefs.SetFloat(key, value);
    }

    public static string GetString(string key)
    {
        return PlayerPrefs.GetString(key, string.Empty);
    }

    public static void SetString(string key, string value)
    {
        PlayerPrefs.SetString(key, value);
    }

    public static void DeleteKey(string key)
    {
        PlayerPrefs.DeleteKey(key);
    }

    /// <summary>
    /// Removes every key, which includes the PlayerPos keys FirstPersonController restores and the
    /// item counts DragHandler reads.
    /// </summary>
    public static void DeleteAll()
    {
        PlayerPrefs.DeleteAll();
    }

    /// <summary>
    /// PlayerPrefs writes pending changes to disk on quit; Save writes them at once.
    /// </summary>
    public static void Save()
    {
        PlayerPrefs.Save();
    }
}
