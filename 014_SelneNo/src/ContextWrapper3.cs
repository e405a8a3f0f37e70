/// <summary>
/// Wraps a style value and derives a CssLength from it once, in the constructor; GetContextHandle
/// returns that stored length.
/// </summary>
internal sealed class ContextWrapper3 : StyleValueBase
{
    private readonly CssLength _length;

    private ContextWrapper3(ValueCodeBase value) : base(value)
    {
        _length = CssLength.Create(value);
    }

    internal static ContextWrapper3 Create(ValueCodeBase value)
    {
        return new ContextWrapper3(value);
    }

    public CssLength GetContextHandle()
    {
        return _length;
    }
}
