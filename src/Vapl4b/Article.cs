using System.Collections.Generic;

namespace Vapl4b{
    /// <summary>
    /// The base of the story's articles (a sound, a line of text) and of the actions on them.
    /// </summary>
    public class Article {
        private List<Act> _Acts = new List<Act>() ;

        public List<Act> Acts {
            get { return _Acts ; }
        }

        /// <summary>
        /// The first action of type T, or null.
        /// </summary>
        public Act Search<T>() where T : Act {
            foreach (Act a in _Acts){
                if (a is T){
                    return a ;
                }
            }
            return null ;
        }
    }
}
