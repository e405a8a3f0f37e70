/// <summary>
/// Selector preset built from a looked-up name, a false flag, default kind cjeg and four allowed
/// kinds.
/// </summary>
internal sealed class FallbackPolicy : FilteredSelector
{
    internal FallbackPolicy() : base(StringTable2.Lookup(-2076439236), false, ValueKind3.cjeg, ArrayHelper3.ejlc(new ValueKind3[]
    {
        ValueKind3.cjeg,
        ValueKind3.cjeh,
        ValueKind3.cjei,
        ValueKind3.cjej
    }))
    {
    }
}
