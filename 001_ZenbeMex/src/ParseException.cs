/// <summary>
/// Parameterless type that passes one fixed lookup-table message to its FormatDescriptorBase base.
/// </summary>
internal sealed class ParseException : FormatDescriptorBase
{
    internal ParseException()
        : base(StringTable2.Lookup(-2076438592))
    {
    }
}
