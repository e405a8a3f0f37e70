/// <summary>
/// Plain mutable holder for a byte count, a label and a detail collection, exposed through get and
/// set method pairs.
/// </summary>
internal sealed class ItemDescriptor2
{
    private long byteCount;
    private string label;
    private DetailCollection details;

    public ItemDescriptor2()
    {
        // Details start as a new collection, so GetDetails returns non-null until SetDetails is
        // given null.
        this.details = new DetailCollection();
    }

    public long GetByteCount()
    {
        return this.byteCount;
    }

    public void SetByteCount(long value)
    {
        this.byteCount = value;
    }

    public string GetLabel()
    {
        return this.label;
    }

    public void SetLabel(string value)
    {
        this.label = value;
    }

    public DetailCollection GetDetails()
    {
        return this.details;
    }

    public void SetDetails(DetailCollection value)
    {
        this.details = value;
    }
}
