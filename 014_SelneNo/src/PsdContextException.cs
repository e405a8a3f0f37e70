/// <summary>
/// Carries a PsdResource given at construction, which GetContext returns; the message and inner
/// exception go to the base.
/// </summary>
[Tag]
internal sealed class PsdContextException : SelneNo.CoreExceptions.ImageFormats.PsdImageException
{
  private readonly PsdResource context;

  public PsdContextException(string message, PsdResource context, System.Exception inner)
    : base(message, inner)
  {
    this.context = context;
  }

  public PsdResource GetContext() => this.context;
}
