using System.IO;
using UnityEngine;


/// <summary>
/// Where the device keeps its files.
/// </summary>
class VLDeviceSetting
{
    private const string ContentsCacheFolderName = "contents";

    /// 無ければ作る
    public static string ContentsCacheFolder {
        get {
            string path = Application.persistentDataPath + "/" + ContentsCacheFolderName;
            Directory.CreateDirectory(path);
            return path;
        }
    }
}
