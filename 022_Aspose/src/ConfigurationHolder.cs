/// <summary>
/// Mutable holder for a SegmentCollection, a long timestamp and a string label, each with a plain
/// getter and setter. Settings starts as a newly constructed collection, the timestamp as 0 and the
/// label as null.
/// </summary>
internal sealed class ConfigurationHolder
{
    private SegmentCollection settings;
    private long timestamp;
    private string label;

    public ConfigurationHolder()
    {
        settings = new SegmentCollection();
    }

    public SegmentCollection GetSettings()
    {
        return settings;
    }

    public void SetSettings(SegmentCollection value)
    {
        settings = value;
    }

    public long GetTimestamp()
    {
        return timestamp;
    }

    public void SetTimestamp(long value)
    {
        timestamp = value;
    }

    public string GetLabel()
    {
        return label;
    }

    public void SetLabel(string value)
    {
        label = value;
    }
}
