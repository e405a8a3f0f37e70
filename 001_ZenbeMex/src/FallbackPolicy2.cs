/// <summary>
/// Selector preset with a looked-up name, false, null and ArrayHelper3.ejks.
/// </summary>
internal sealed class FallbackPolicy2 : FilteredSelector
{
    internal FallbackPolicy2() : base(StringTable2.Lookup(-2076438773), false, null, ArrayHelper3.ejks)
    {
    }
}
