using System.Collections.Generic;

namespace Vapl4b{
    /// <summary>
    /// An effect on an article: a fade for a sound, or a shake or big letters for a text.
    /// </summary>
    public class ActEffect : Act {
        private const string CLASS_NAME     = "effect" ;
        private const string SOUND_KEY      = "sound" ;
        private const string TEXT_KEY       = "text" ;

        public SoundEffectType Sound {
            get;
            set;
        }

        public TextEffectType Text {
            get;
            set;
        }

        public override string ToTitle()
        {
            return "[effect]" ;
        }

        public override Dictionary<string, object> ToHash()
        {
            Dictionary<string, object>  d = new Dictionary<string, object>() ;

            d.Add( ACT_KEY,     CLASS_NAME ) ;
            d.Add( SOUND_KEY,   this.Sound.ToString() ) ;
            d.Add( TEXT_KEY,    this.Text.ToString() ) ;

            return d ;
        }
    }
}
