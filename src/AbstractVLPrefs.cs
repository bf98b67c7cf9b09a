using UnityEngine;


/// <summary>
/// Base of the VL preference classes: keeps strings in PlayerPrefs under a key's name and a number.
/// </summary>
abstract class AbstractVLPrefs
{
    public enum PrefsKey
    {
        StackTrace
    }

    /// null を保存すると削除する
    protected static void SaveWithSuffix(PrefsKey key, int i, string value) {
        if (value == null) {
            PlayerPrefs.DeleteKey(key.ToString() + i);
        } else {
            PlayerPrefs.SetString(key.ToString() + i, value);
        }
    }

    protected static string LoadStringWithSuffix(PrefsKey key, int i, string defaultValue) {
        return PlayerPrefs.GetString(key.ToString() + i, defaultValue);
    }
}
