/// <summary>
/// Specializes GraphicsState so the page-to-device transform is a newly created TransformMatrix on
/// each call.
/// </summary>
internal sealed class SymbolizerFactory : GraphicsState
{
	protected override TransformMatrix CreatePageToDeviceTransform()
	{
		return new TransformMatrix();
	}
}
