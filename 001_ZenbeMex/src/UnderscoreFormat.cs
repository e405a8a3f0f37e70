/*
 * Delimited record format fixed to an underscore separator and a false base flag.
 */
#pragma warning disable CS1591

internal sealed class UnderscoreFormat : DelimitedRecordBase
{
    public UnderscoreFormat()
        : base(false, '_')
    {
    }
}
