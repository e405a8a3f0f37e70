/// <summary>
/// Supplies a new RotationGripTool each time a builder is requested.
/// </summary>
[Tag]
internal sealed class JpegCodecFactory : IBuilderProvider
{
	public EntityWithChildren GetBuilder()
	{
		return new RotationGripTool();
	}
}
