/*
 * Article with a settable Name; its actions come from Article's list.
 */
namespace Vapl4b{
    // 背景音楽
    public class ArticleSound : Article {
        // サウンドのファイル名
        public string Name {
            get;
            set;
        }
    }
}
