/*
 * ActEffect writes it by name; Unit.EnumParse gives FADE_IN when unreadable.
 */
namespace Vapl4b{
    // 音のフェード
    public enum SoundEffectType {
        FADE_IN,
        FADE_OUT,
    }
}
