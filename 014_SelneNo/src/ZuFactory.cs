/// <summary>
/// Returns a new DwgViewport each time a transformer is requested.
/// </summary>
[TagAttribute]
internal sealed class ZuFactory : IHasTransformer
{
  public StyledElement GetTransformer()
  {
    return new DwgViewport();
  }
}
