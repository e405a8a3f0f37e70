/// <summary>
/// Mutable holder for a start tick count, a label, a duration and an EntryCollection of options,
/// each exposed through a get/set pair.
/// </summary>
internal sealed class SessionState
{
    private long startTicks;
    private string label;
    private EntryCollection options;
    private long duration;

    public SessionState()
    {
        // Options start as a new collection, so GetOptions returns non-null until SetOptions
        // replaces it. SetOptions does not reject null.
        options = new EntryCollection();
    }

    public long GetStartTicks()
    {
        return startTicks;
    }

    public void SetStartTicks(long value)
    {
        startTicks = value;
    }

    public string GetLabel()
    {
        return label;
    }

    public void SetLabel(string value)
    {
        label = value;
    }

    public EntryCollection GetOptions()
    {
        return options;
    }

    public void SetOptions(EntryCollection value)
    {
        options = value;
    }

    public long GetDuration()
    {
        return duration;
    }

    public void SetDuration(long value)
    {
        duration = value;
    }
}
