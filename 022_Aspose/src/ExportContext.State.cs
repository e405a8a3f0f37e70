internal sealed partial class ExportContext
{
    /// <summary>
    /// The timestamp.
    /// </summary>
    private long timestamp;

    /// <summary>
    /// The source information.
    /// </summary>
    private ResourceRecord sourceInfo;

    public ExportContext()
    {
    }

    /// <summary>
    /// Returns the value exactly as SetTimestamp stored it; no conversion or validation takes
    /// place.
    /// </summary>
    public long GetTimestamp()
    {
        return this.timestamp;
    }

    public void SetTimestamp(long value)
    {
        this.timestamp = value;
    }

    /// <summary>
    /// Returns whatever SetSourceInfo last assigned, or the field's default if it was never called.
    /// </summary>
    public ResourceRecord GetSourceInfo()
    {
        return this.sourceInfo;
    }

    public void SetSourceInfo(ResourceRecord value)
    {
        this.sourceInfo = value;
    }
}
