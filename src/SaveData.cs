/*
 * Saves objects as JSON strings under their own PlayerPrefs keys. Every key written through
 * SetClass is also added to a newline-separated list under KEYS, so Clear can delete exactly those
 * keys and leave other PlayerPrefs alone.
 */
using UnityEngine;

/// <summary>
/// クラスを JSON にして PlayerPrefs に保存する。キーの一覧も PlayerPrefs に持ち、Clear で消せるようにする。
/// </summary>
public static class SaveData
{
    const string KEYS = "SAVEDATA_KEYS";

    public static void SetClass<T>(string key, T obj)
    {
        PlayerPrefs.SetString(key, JsonUtility.ToJson(obj));
        string keys = PlayerPrefs.GetString(KEYS, "");
        // Each key is added to the list once; saving under the same key again leaves the list as
        // it is.
        if (System.Array.IndexOf(keys.Split('\n'), key) < 0) {
            PlayerPrefs.SetString(KEYS, keys == "" ? key : keys + "\n" + key);
        }
    }

    public static T GetClass<T>(string key)
    {
        return GetClass<T>(key, default(T));
    }

    public static T GetClass<T>(string key, T defaultValue)
    {
        // A missing key returns the caller's default and never parses anything.
        if (!PlayerPrefs.HasKey(key)) {
            return defaultValue;
        }
        return JsonUtility.FromJson<T>(PlayerPrefs.GetString(key));
    }

    public static bool ContainsKey(string key)
    {
        return PlayerPrefs.HasKey(key);
    }

    public static void Save()
    {
        PlayerPrefs.Save();
    }

    public static void Clear()
    {
        // Only keys saved through SetClass are deleted; keys written directly to PlayerPrefs stay.
        // An empty list splits into one empty key, and deleting that key does nothing.
        foreach (string key in PlayerPrefs.GetString(KEYS, "").Split('\n')) {
            PlayerPrefs.DeleteKey(key);
        }
        PlayerPrefs.DeleteKey(KEYS);
    }
}
