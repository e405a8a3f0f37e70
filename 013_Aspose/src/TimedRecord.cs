/// <summary>
/// Plain holder for a numeric timestamp, a text label and an item collection, each read and
/// replaced through a same-named method pair.
/// </summary>
internal sealed class TimedRecord
{
    private long timestamp;
    private string label;
    private ItemCollection details;
    public TimedRecord()
    {
        // Details start as a new collection, so Details() is non-null until a caller sets null;
        // timestamp starts at 0 and label at null.
        details = new ItemCollection();
    }
    public long Timestamp()
    {
        return timestamp;
    }
    public void Timestamp(long value)
    {
        timestamp = value;
    }
    public string Label()
    {
        return label;
    }
    public void Label(string value)
    {
        label = value;
    }
    public ItemCollection Details()
    {
        return details;
    }
    public void Details(ItemCollection value)
    {
        details = value;
    }
}
