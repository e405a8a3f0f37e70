/*
 * Supplies a new AcmDataEntryBlock each time a builder is requested.
 */
#nullable disable

[TagAttribute]
internal sealed class DefaultFactory10 : IBuilderProvider
{
	public EntityWithChildren GetBuilder()
	{
		return new AcmDataEntryBlock();
	}
}
