/// <summary>
/// Values step by two from InlineShape = 2: WordArt is 6, Image8 is 8, OleObject is 10, and the
/// rules are 12 and 14.
/// </summary>
internal enum InlineObjectKind
{
    InlineImage0 = 0,

    InlineShape = 2,

    InlineWordArt = InlineShape + 4,

    InlineImage8 = InlineShape + 6,

    InlineOleObject = InlineShape + 8,

    InlineHorizontalRuleImage = InlineShape + 10,

    InlineHorizontalRuleShape = InlineShape + 12
}
