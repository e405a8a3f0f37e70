/// <summary>
/// Data block whose body read stores a clone of the container output, positioned at the block's
/// data start.
/// </summary>
internal sealed class SectionElement : DataBlock4
{
    private StreamSource2 section;

    internal SectionElement(LayoutContext context, uint start, uint length, uint kind) : base(context, start, length, kind)
    {
    }

    public static string GetElementKind() => StringTable.GetString(1522882836);

    public StreamSource2 GetSection()
    {
        // Load runs first because section is only assigned during ReadBody.
        this.Load();
        return this.section;
    }

    internal override void ReadFields(BigEndianReader5 reader)
    {
        base.ReadFields(reader);
    }

    internal override void ReadBody(BigEndianReader5 reader)
    {
        base.ReadBody(reader);
        reader.Seek(this.GetDataStart());
        this.section = (StreamSource2)this.GetContainer().GetOutput().Clone();
        this.section.wiy(this.GetDataStart());
        this.GetContainer().GetLayout().atvc(true);
    }
}
