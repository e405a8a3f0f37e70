/// <summary>
/// Returns a new default TransformMatrix as the page-to-device transform on each call.
/// </summary>
internal sealed class RenderEnvironmentFactory : GraphicsState
{
	protected override TransformMatrix CreatePageToDeviceTransform()
	{
		return new TransformMatrix();
	}
}
