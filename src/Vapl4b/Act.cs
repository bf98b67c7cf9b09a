using System.Collections.Generic;

namespace Vapl4b{
    /// <summary>
    /// JSON ファイルのアクション1つ分の基底. The action's kind is read under ACT_KEY.
    /// </summary>
    public abstract class Act {
        public const string ACT_KEY = "act" ;

        public Act(){
        }

        public abstract string ToTitle() ;

        public abstract Dictionary<string, object> ToHash() ;
    }
}
