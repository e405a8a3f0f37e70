/// <summary>
/// A header record built from a source record, adding a header kind and a 16-bit mode that keep
/// their default values until the setters are called.
/// </summary>
internal sealed class HeaderContext : RecordBase4
{
    private HeaderKind context;
    private short mode;

    internal HeaderContext(RecordBase4 source) : base(source)
    {
    }

    internal HeaderKind GetContext()
    {
        return context;
    }

    internal void SetContext(HeaderKind context)
    {
        this.context = context;
    }

    internal short GetMode()
    {
        return this.mode;
    }

    internal void SetMode(short mode)
    {
        this.mode = mode;
    }
}
