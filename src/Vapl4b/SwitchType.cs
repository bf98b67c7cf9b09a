namespace Vapl4b{
    // 飛び先の指定方法: シートの番号か, ラベルか
    public enum SwitchType {
        SHEET,
        LABEL,
    }
}
