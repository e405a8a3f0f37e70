/// <summary>
/// Wraps a CodedValue and converts it once to a CssLength at construction; GetContext returns that
/// stored length.
/// </summary>
internal sealed class WrappedContext : TypedWrapper
{
    private readonly CssLength context;

    private WrappedContext(CodedValue value)
        : base(value)
    {
        context = CssLength.FromAny(value);
    }

    internal static WrappedContext Create(CodedValue value)
    {
        return new WrappedContext(value);
    }

    public CssLength GetContext()
    {
        return context;
    }
}
