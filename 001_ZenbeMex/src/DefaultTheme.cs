/// <summary>
/// A fixed FilteredSelector preset: a looked-up name, true, numeric 4.0 and an empty flag checker.
/// </summary>
internal sealed class DefaultTheme : FilteredSelector
{
    internal DefaultTheme() : base(StringTable2.Lookup(-2076720753), true, new NumericValue(4.0), new DefaultTheme.NullOptions())
    {
    }

    private sealed class NullOptions : IFlagChecker
    {
        public NullOptions()
        {
        }
    }
}
