/// <summary>
/// Returns a new SubentityManagerData each time a builder is requested.
/// </summary>
[TagAttribute]
internal sealed class GbcFactory : IBuilderProvider
{
  public EntityWithChildren GetBuilder()
  {
    return new SubentityManagerData();
  }
}
