/// <summary>
/// Fixed NamedFormat called "ambiguous_dates", passing false and two preset values to the base.
/// </summary>
internal sealed class DefaultDateFormat : NamedFormat
{
    internal DefaultDateFormat()
        : base("ambiguous_dates", false, Value2.TextSymbol002, ArrayBuilder.DefaultValue)
    {
    }
}
