/// <summary>
/// Holds a long identifier and a string label in private fields, each read and written only through
/// its own get and set method.
/// </summary>
internal sealed class EntryInfo
{
    private long identifier;
    private string label;

    public long GetIdentifier()
    {
        return this.identifier;
    }

    public void SetIdentifier(long value)
    {
        this.identifier = value;
    }

    public string GetLabel()
    {
        return this.label;
    }

    public void SetLabel(string value)
    {
        this.label = value;
    }
}
