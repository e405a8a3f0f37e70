/// <summary>
/// A FilteredSelector preset fixed to a table string, true, NumericValue 2.0 and ArrayHelper3.ejko.
/// </summary>
internal sealed class DefaultLayout : FilteredSelector
{
    internal DefaultLayout()
        : base(StringTable2.Lookup(-2076432255), true, new NumericValue(2.0), ArrayHelper3.ejko)
    {
    }
}
