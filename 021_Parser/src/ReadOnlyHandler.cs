/// <summary>
/// Creates the writer, reader and handler of a format.
/// </summary>
internal abstract class ReadOnlyHandler
{
    private readonly bool _enabled;

    public abstract TextFormatterBase CreateWriter();

    public abstract ExtractorBase CreateReader();

    public abstract ChildBase CreateHandler();

    protected ReadOnlyHandler(bool enabled)
    {
        _enabled = enabled;
    }

    public bool Enabled
    {
        get { return _enabled; }
    }
}
