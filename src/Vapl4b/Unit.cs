using System.Collections.Generic;

namespace Vapl4b{
    /// <summary>
    /// Reads one value from an action's dictionary as the JSON parser gives it (numbers come as
    /// long). A missing or unreadable key gives the enum's first value, 0, or null.
    /// </summary>
    public static class Unit {
        public static T EnumParse<T>(Dictionary<string, object> d, string key) where T : struct {
            T v ;
            if (d.ContainsKey( key ) && d[key] != null && System.Enum.TryParse<T>( d[key].ToString(), out v )){
                return v ;
            }
            return default(T) ;
        }

        public static int IntParse(Dictionary<string, object> d, string key) {
            int v ;
            if (d.ContainsKey( key ) && d[key] != null && int.TryParse( d[key].ToString(), out v )){
                return v ;
            }
            return 0 ;
        }

        public static string StringParse(Dictionary<string, object> d, string key) {
            if (d.ContainsKey( key ) && d[key] != null){
                return d[key].ToString() ;
            }
            return null ;
        }
    }
}
