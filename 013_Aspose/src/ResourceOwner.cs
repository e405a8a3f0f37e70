/// <summary>
/// Mutable holder for an id, a label, a pU2 payload and an offset, each read and set through paired
/// methods; the payload starts as a new pU2, the label as null, and id and offset as zero.
/// </summary>
internal sealed class ResourceOwner
{
    private long id;
    private string label;
    private pU2 payload;
    private long offset;
    public ResourceOwner()
    {
        this.payload = new pU2();
    }
    public long Id()
    {
        return this.id;
    }
    public void Id(long value)
    {
        this.id = value;
    }
    public string Label()
    {
        return this.label;
    }
    public void Label(string value)
    {
        this.label = value;
    }
    public pU2 Payload()
    {
        return this.payload;
    }
    public void Payload(pU2 value)
    {
        this.payload = value;
    }
    public long Offset()
    {
        return this.offset;
    }
    public void Offset(long value)
    {
        this.offset = value;
    }
}
