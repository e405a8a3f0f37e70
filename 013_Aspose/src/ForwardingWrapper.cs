/// <summary>
/// Sealed ForwardingBase subclass whose constructor only passes the FileHeader3 header to the base.
/// </summary>
internal sealed class ForwardingWrapper : ForwardingBase
{
    internal ForwardingWrapper(FileHeader3 header) : base(header)
    { }
}
