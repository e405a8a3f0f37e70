/// <summary>
/// Fixed FilteredSelector preset made of a looked-up name, false, kind cjkf and a checker that
/// combines a cjkf check with ejks.
/// </summary>
internal sealed class DefaultSettings3 : FilteredSelector
{
    internal DefaultSettings3() : base(StringTable2.Lookup(-2076428333), false, ValueKind3.cjkf, ArrayHelper3.ejlc(new IFlagChecker[] { ArrayHelper3.ejlc(ValueKind3.cjkf), ArrayHelper3.ejks }))
    {
    }
}
