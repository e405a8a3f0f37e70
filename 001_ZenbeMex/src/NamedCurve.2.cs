/// <summary>
/// Passes its base a name looked up in a string table.
/// </summary>
internal sealed class NamedCurve : FormatDescriptorBase
{
    internal NamedCurve()
        : base(StringTable2.Lookup(-2076441818)) {
    }
}
