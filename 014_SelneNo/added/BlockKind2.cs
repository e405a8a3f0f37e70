/// <summary>
/// Kinds of chunk and block in a DjVu document.
/// </summary>
internal enum BlockKind2
{
    Anta,
    Antz,
    BG44,
    BGjp,
    Block,
    Dirm,
    FG44,
    FGbz,
    FGjp,
    Form,
    Form_Djvi,
    Form_Djvm,
    Form_Djvu,
    Form_Thum,
    Incl,
    Info,
    Navm,
    None,
    Quarters,
    ShapeDictionaryKind,
    Sjbz,
    Split16x8,
    Split4x4,
    Split8x16,
    Split8x8,
    TH44,
    Txta,
    Txtz,
    Unknown,
    WMRM
}
