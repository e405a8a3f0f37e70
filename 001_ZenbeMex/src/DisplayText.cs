/// <summary>
/// Format descriptor whose name is looked up in StringTable2 by a fixed key.
/// </summary>
internal sealed class DisplayText : FormatDescriptorBase
{
    internal DisplayText() : base(StringTable2.Lookup(-2076442581))
    {
    }
}
