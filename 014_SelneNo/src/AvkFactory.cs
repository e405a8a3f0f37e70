/// <summary>
/// Returns a new ActionPanel each time a builder is requested.
/// </summary>
[TagAttribute]
internal sealed class AvkFactory : IBuilderProvider
{
  public EntityWithChildren GetBuilder()
  {
    return new ActionPanel();
  }
}
