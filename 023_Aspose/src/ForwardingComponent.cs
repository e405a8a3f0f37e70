/// <summary>
/// Wraps another Record2 by passing it to the base constructor and adds nothing.
/// </summary>
internal sealed class ForwardingComponent : Record2
{
    internal ForwardingComponent(Record2 inner) : base(inner)
    {
    }
}
