/*
 * Models one "jump" action from the scenario JSON. Parse builds it from a dictionary only when the
 * act key equals "jump", reading the switch type, target sheet and target label through the Unit
 * helpers. ToHash writes the same four keys back, and Merge overlays the target fields of another
 * jump onto this one.
 */
using System.Collections.Generic;

namespace Vapl4b{
    /// <summary>
    /// JSON ファイルの 'jump' に記載されているアクション1つ分に対応する.
    /// </summary>
    public class ActJump : Act {
        // JSON 解析用のキー
        private const string CLASS_NAME 	= "jump" ;
        private const string SWITCH_KEY 	= "switch" ;
        private const string SHEET_KEY 		= "to_sheet" ;
        private const string LABEL_KEY 		= "to_label" ;
            
        /// <summary>
        /// コンストラクタ
        /// </summary>
        public ActJump() : base(){
        }
        
        /// <summary>
        /// 飛び先の指定方法
        /// </summary>
        public SwitchType Switch {
            get;
            set;
        }

        // 飛び先のシートの番号
        public int ToSheet {
            get;
            set;
        }

        // 飛び先のラベル
        public string ToLabel {
            get;
            set;
        }

        public static ActJump Parse(Dictionary<string, object> d){
            //
            // アクションの種別を判定する
            //
            if (d.ContainsKey( ACT_KEY ) && d[ACT_KEY].ToString() == CLASS_NAME){
                // 対応するアクションを作る
                ActJump a = new ActJump() ;

                a.Switch    = Unit.EnumParse<SwitchType>(d, SWITCH_KEY);
                a.ToSheet   = Unit.IntParse(d, SHEET_KEY);
                a.ToLabel   = Unit.StringParse(d, LABEL_KEY);

                return a;
            }
            else{
                return null ;
            }
        }
        
        
        //
        // 以下は Unity 用の実装
        //

        public override string ToTitle()
        {
			// The title is fixed and does not show the jump target.
			return "[jump]" ;
 		}
        
        public override Dictionary<string, object> ToHash()
        {
            Dictionary<string, object>  d = new Dictionary<string, object>() ;

            d.Add( ACT_KEY,     CLASS_NAME ) ;
            // Switch is written as its enum name, while the sheet number and the label are stored
            // as they are.
            d.Add( SWITCH_KEY,  this.Switch.ToString() ) ;
            d.Add( SHEET_KEY,   ToSheet ) ;
            d.Add( LABEL_KEY,   ToLabel ) ;

			return d ;
        }

		public void Merge(ActJump jump)
		{
			// Only a positive sheet and a non-null label override, and Switch is never merged.
			// Example: this has sheet 3 and label "a", the other has sheet 0 and label "b", and
			// the result is sheet 3 with label "b".
			if (jump.ToSheet > 0){
				this.ToSheet = jump.ToSheet ;
			}
			if (jump.ToLabel != null) {
				this.ToLabel = jump.ToLabel ;
			}
		}
    }
}
