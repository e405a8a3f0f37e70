/// <summary>
/// Every GetBuilder call returns a new ExtendedRecord typed as EntityWithChildren.
/// </summary>
[Tag]
internal sealed class NodeFactory4 : IBuilderProvider
{
  public EntityWithChildren GetBuilder() => (EntityWithChildren) new ExtendedRecord();
}
