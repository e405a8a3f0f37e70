/// <summary>
/// Base class that gives subclasses an XmpPseudoAttributeReader as their IXmpPiParser service.
/// </summary>
internal class ServiceHolder
{
  protected readonly IXmpPiParser Service;

  public ServiceHolder() => this.Service = new XmpPseudoAttributeReader();
}
