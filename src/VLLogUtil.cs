using UnityEngine;


/// <summary>
/// The VL classes' log.
/// </summary>
class VLLogUtil
{
    public static void Log(string message) {
        Debug.Log(message);
    }
}
