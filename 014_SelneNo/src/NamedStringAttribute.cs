/// <summary>
/// Wraps one text value for an index-table writer: WriteContent emits it as a single entry under a
/// fixed string-table key, and Describe returns fixed string-table text.
/// </summary>
internal sealed class NamedStringAttribute : DescribedItem
{
    internal NamedStringAttribute(RenderContext3 context, string text)
        : base(context)
    {
        this.value = text;
    }

    [PortingFlag(true)]
    internal override void WriteContent(IndexTableWriter writer)
    {
        writer.WriteEntry(StringTable.GetString(1522540648), this.value);
    }

    internal override string Describe()
    {
        return StringTable.GetString(1522555810);
    }

    private readonly string value;
}
