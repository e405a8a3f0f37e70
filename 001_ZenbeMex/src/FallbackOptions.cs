/// <summary>
/// Fixed descriptor. All four texts come from the string table.
/// </summary>
internal sealed class FallbackOptions : DescriptorBase
{
    internal FallbackOptions()
        : base(StringTable.cgza(1247620443), StringTable.cgza(1247620337), StringTable.cgza(1247620393), StringTable.cgza(1247620860))
    {
    }
}
