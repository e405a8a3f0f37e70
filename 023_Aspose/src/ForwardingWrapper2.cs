/// <summary>
/// Wraps another ReadContext by passing it to the base constructor.
/// </summary>
internal sealed class ForwardingWrapper2 : ReadContext
{
    internal ForwardingWrapper2(ReadContext inner)
        : base(inner)
    {
    }
}
