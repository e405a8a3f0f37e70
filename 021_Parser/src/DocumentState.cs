/// <summary>
/// Mutable holder for a document's parse options, size and title. It starts with a new ParseState,
/// a size of 0 and a null title, and each getter returns exactly what its setter last stored, with
/// no checks.
/// </summary>
internal sealed class DocumentState
{
    private ParseState options;

    public DocumentState()
    {
        options = new ParseState();
    }

    public ParseState GetOptions()
    {
        return this.options;
    }

    public void SetOptions(ParseState value)
    {
        this.options = value;
    }

    private long size;

    public long Size()
    {
        return size;
    }

    public void SetSize(long value)
    {
        size = value;
    }

    private string title;

    public string Title()
    {
        return title;
    }

    public void SetTitle(string value)
    {
        title = value;
    }

}
