/*
 * Stores an int array in PlayerPrefs as one comma-joined string and parses it back, padding the
 * result to a minimum length.
 */
using UnityEngine;

/// <summary>
/// int 配列をカンマ区切りの文字列にして PlayerPrefs に保存する。
/// </summary>
public static class PlayerPrefsX
{
    public static bool SetIntArray(string key, int[] intArray)
    {
        PlayerPrefs.SetString(key, string.Join(",", intArray));
        return true;
    }

    public static int[] GetIntArray(string key)
    {
        return GetIntArray(key, 0, 0);
    }

    // 保存された配列が defaultSize より短いときは defaultValue で埋める
    public static int[] GetIntArray(string key, int defaultValue, int defaultSize)
    {
        string str = PlayerPrefs.GetString(key, "");
        // A missing key reads as an empty string and gives zero items, so the result is
        // defaultSize copies of defaultValue; for example "3,5" with defaultValue 0 and
        // defaultSize 4 gives {3,5,0,0}.
        string[] items = str == "" ? new string[0] : str.Split(',');
        int[] array = new int[Mathf.Max(items.Length, defaultSize)];
        for (int i = 0; i < array.Length; i++) {
            // int.Parse throws if the stored text holds anything other than integers between the
            // commas.
            array[i] = i < items.Length ? int.Parse(items[i]) : defaultValue;
        }
        return array;
    }
}
