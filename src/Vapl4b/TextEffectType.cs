namespace Vapl4b{
    // 台詞の効果: 揺らす, 大きな文字
    public enum TextEffectType {
        VIBRATION,
        BIG,
    }
}
