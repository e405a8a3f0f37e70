/// <summary>
/// Returns a new VertexBlock each time a transformer is requested.
/// </summary>
[TagAttribute]
internal sealed class IojFactory : IHasTransformer
{
  public StyledElement GetTransformer()
  {
    return new VertexBlock();
  }
}
