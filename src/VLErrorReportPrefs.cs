/*
 * Stores up to SaveLimit (3) exception stack traces in prefs slots through AbstractVLPrefs
 * suffixed keys, where an empty string marks a free slot. SetStackTrace fills the first free slot,
 * so stored traces run without gaps from slot 0. Readers and ClearStackTrace stop at the first
 * empty slot.
 */
using System.Collections.Generic;
using UnityEngine;


class VLErrorReportPrefs : AbstractVLPrefs
{
    private const int SaveLimit = 3;
    private const string format = "{0:D3}";  //!< 整数部３桁まで出力


    private VLErrorReportPrefs() {}

    public static bool HasStackTrace() {
        // Slot 0 is empty only when no trace is stored.
        return LoadStackTrace(0).Length > 0;
    }

    /// 既に3個以上あったら上書きせずに無視する
    public static void SetStackTrace(System.Exception e) {
        for (int i = 0 ; i < SaveLimit ; i++) {
            string trace = LoadStackTrace(i);

            // Fills the lowest free slot, which keeps the slots without gaps.
            if (trace.Length == 0) {
                SaveStackTrace(i, e.StackTrace);
                break;
            }
        }
    }

    /// VL内部の例外ログ情報が3個以上保存されている時でも必ず指定数分を返す
    public static Dictionary<string, string> GetStackTrace() {
        Dictionary<string, string> response = new Dictionary<string, string>();

        for (int i = 0 ; i < VLErrorReportPrefs.SaveLimit; i++) {
            string trace = LoadStackTrace(i);

            if (trace.Length == 0) break;

            // Slot numbers become three-digit keys, for example slot 1 becomes "001".
            string index = string.Format(format, i);
            response[index] = trace;
        }

        return response;
    }

    public static void ClearStackTrace() {
        for (int i = 0 ; i < VLErrorReportPrefs.SaveLimit; i++) {
            string trace = LoadStackTrace(i);

            // Slots after the first empty one hold nothing to clear, because slots are filled in
            // order.
            if (trace.Length == 0) break;

            SaveStackTrace(i, null);
        }
    }

    #region 個別処理

    private static void SaveStackTrace(int i, string stackTrace) {
        SaveWithSuffix(AbstractVLPrefs.PrefsKey.StackTrace, i, stackTrace);
    }

    private static string LoadStackTrace(int i) {
        return LoadStringWithSuffix(PrefsKey.StackTrace, i, string.Empty);
    }
    #endregion
}
