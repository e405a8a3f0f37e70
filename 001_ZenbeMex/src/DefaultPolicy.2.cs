/// <summary>
/// A FilteredSelector preset built from a looked-up name, true, cjcz and two flag checkers.
/// </summary>
internal sealed class DefaultPolicy : FilteredSelector
{
    internal DefaultPolicy()
        : base(StringTable2.Lookup(-2076432237), true, ValueKind3.cjcz, ArrayHelper3.ejlc(new IFlagChecker[] {ArrayHelper3.ejkr, ArrayHelper3.ejkq}))
    {
        
    }
}
