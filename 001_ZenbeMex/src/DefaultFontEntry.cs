/// <summary>
/// A selector set up through its base with a name from the string table, a false flag, null and
/// KindRuleZero.
/// </summary>
internal sealed class DefaultFontEntry : FilteredSelector
{
    internal DefaultFontEntry()
        : base(StringTable2.Lookup(-2076439045), false, null, ArrayHelper3.KindRuleZero)
    { }
}
