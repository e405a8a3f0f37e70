/// <summary>
/// Mutable holder for a record's offset, length, label and entity collection. The constructor
/// creates a new collection, so GetContext returns one until SetContext replaces it.
/// </summary>
internal sealed class RecordState
{
    private long offset;
    private string label;
    private EntityCollection context;
    private long length;

    public RecordState()
    {
        context = new EntityCollection();
    }

    public long GetOffset()
    {
        return offset;
    }

    public void SetOffset(long value)
    {
        offset = value;
    }

    public string GetLabel()
    {
        return label;
    }

    public void SetLabel(string value)
    {
        label = value;
    }

    public EntityCollection GetContext()
    {
        return context;
    }

    public void SetContext(EntityCollection value)
    {
        context = value;
    }

    public long GetLength()
    {
        return length;
    }

    public void SetLength(long value)
    {
        length = value;
    }
}
