/// <summary>
/// Selector preset built from a looked-up string, false, null and an empty array.
/// </summary>
internal sealed class DefaultTemplate2 : FilteredSelector
{
    internal DefaultTemplate2()
        : base(StringTable2.Lookup(-2076439375), false, null, ArrayHelper3.Empty)
    {
    }
}
