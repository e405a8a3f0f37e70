/// <summary>
/// An AbstractMarker subtype that adds only an empty public constructor.
/// </summary>
internal sealed class DefaultHandler : AbstractMarker
{
  public DefaultHandler()
  {
  }
}
