/*
 * Article with a settable speaker and message; actions come from Article.
 */
namespace Vapl4b{
    // 台詞
    public class ArticleText : Article {
        public string Speaker {
            get;
            set;
        }

        public string Message {
            get;
            set;
        }
    }
}
