/// <summary>
/// Passes the wrapped fU3 to the QU3 base constructor and adds nothing.
/// </summary>
internal sealed class ProxyWrapper : QU3
{
    public ProxyWrapper(fU3 inner)
        : base(inner)
    {
    }
}
