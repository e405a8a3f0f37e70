/// <summary>
/// Returns a new MetadataGroup on each GetBuilder call.
/// </summary>
[Tag]
internal sealed class ReaderFactory2 : IBuilderProvider
{
  public EntityWithChildren GetBuilder()
  {
    return new MetadataGroup();
  }
}
