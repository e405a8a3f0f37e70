/// <summary>
/// Supplies a new BlockAlignmentGripObject as the builder on every call.
/// </summary>
[Tag]
internal sealed class AlternateFactory : IBuilderProvider
{
	public EntityWithChildren GetBuilder()
	{
		return new BlockAlignmentGripObject();
	}
}
