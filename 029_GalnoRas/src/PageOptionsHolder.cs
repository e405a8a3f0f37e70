/// <summary>
/// Holds page options: a processor list, a numeric offset and a label, each behind a plain getter
/// and setter. The list is created in the constructor, so it is non-null until a setter replaces
/// it. The offset starts at zero and the label at null.
/// </summary>
internal sealed class PageOptionsHolder
{
    private ProcessorList settings;
    private long offset;
    private string label;

    public PageOptionsHolder()
    {
        settings = new ProcessorList();
    }

    public ProcessorList GetSettings()
    {
        return settings;
    }

    public void SetSettings(ProcessorList value)
    {
        settings = value;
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
}
