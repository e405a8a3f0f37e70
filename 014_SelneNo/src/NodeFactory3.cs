/// <summary>
/// Supplies a new, empty ValueRecord each time a builder is requested.
/// </summary>
[Tag]
internal sealed class NodeFactory3 : IBuilderProvider
{
	public EntityWithChildren GetBuilder()
	{
		return new ValueRecord();
	}
}
