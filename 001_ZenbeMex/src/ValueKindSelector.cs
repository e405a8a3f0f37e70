/// <summary>
/// Sets up a FilteredSelector with a looked-up name, true, ValueKind3.cjgg, and an
/// ArrayHelper3.ejlc array of cjgf and cjgg.
/// </summary>
internal sealed class ValueKindSelector : FilteredSelector
{
    internal ValueKindSelector() : base(StringTable2.Lookup(-2076441626), true, ValueKind3.cjgg, ArrayHelper3.ejlc(new[]
        {
            ValueKind3.cjgf, ValueKind3.cjgg
        }))
    {
    }
}
