/// <summary>
/// Once created, reads a section record's parameters in sequence: a header, a discarded int, width,
/// height, another discarded int, then a ContentMap read from the same parameter stream. The reads
/// must stay in this order because each one consumes the stream. Width, height and table are zero
/// or null until OnCreated has run.
/// </summary>
internal sealed class SectionReader2 : RecordParser4
{
    private int width;
    private int height;
    private ContentMap table;

    public SectionReader2()
    {
    }

    protected override void OnCreated()
    {
        this.GetParameters().ReadHeader();
        this.GetParameters().ReadInt32();
        this.SetWidth(this.GetParameters().ReadInt32());
        this.SetHeight(this.GetParameters().ReadInt32());
        this.GetParameters().ReadInt32();
        this.SetTable(new ContentMap());
        this.Table().Read(this.GetParameters());
    }

    public int Width()
    {
        return this.width;
    }

    private void SetWidth(int value)
    {
        this.width = value;
    }

    public int Height()
    {
        return this.height;
    }

    private void SetHeight(int value)
    {
        this.height = value;
    }

    public ContentMap Table()
    {
        return this.table;
    }

    private void SetTable(ContentMap value)
    {
        this.table = value;
    }
}
