/// <summary>
/// Holds a Region2 context and PathBuilder options, both set once by the constructor in readonly
/// fields and returned as they are by the two getters.
/// </summary>
internal sealed class ContextPair
{
    private readonly Region2 _context;
    private readonly PathBuilder _options;

    public ContextPair(Region2 context, PathBuilder options)
    {
        _context = context;
        _options = options;
    }

    public Region2 GetContext()
    {
        return _context;
    }

    public PathBuilder GetOptions()
    {
        return _options;
    }
}
