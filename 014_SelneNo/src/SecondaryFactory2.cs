/// <summary>
/// Supplies a new ObjectPtrBlock as the IBuilderProvider builder.
/// </summary>
[Tag]
internal sealed class SecondaryFactory2 : IBuilderProvider
{
  public EntityWithChildren GetBuilder()
  {
    return new ObjectPtrBlock();
  }
}
