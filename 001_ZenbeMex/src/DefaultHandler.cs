/// <summary>
/// A PrototypeBase that adds no state or behavior of its own.
/// </summary>
internal sealed class DefaultHandler : PrototypeBase
{
    //==========================================
    public DefaultHandler() { }
}
