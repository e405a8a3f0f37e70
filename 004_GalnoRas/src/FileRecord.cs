/// <summary>
/// Holds a file's size and label, each read and written through a pair of overloaded methods.
/// </summary>
internal sealed class FileRecord
{
    private long size;
    private string label;
    public long Size()
    {
        return this.size;
    }

    public void Size(long value)
    {
        this.size = value;
    }

    public string Label()
    {
        return this.label;
    }

    public void Label(string value)
    {
        this.label = value;
    }
}
