/// <summary>
/// Adds nothing to ReadContext; it only hands an inner ReadContext to the base constructor.
/// </summary>
internal sealed class ForwardingWrapper : ReadContext
{
    internal ForwardingWrapper(ReadContext inner) : base(inner)
    {
    }
}
