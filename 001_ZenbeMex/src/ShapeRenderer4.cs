/// <summary>
/// Base class for shape renderers.
/// </summary>
internal abstract class ShapeRenderer4
{
	internal abstract void DrawInternal(DocumentBuilder3 builder, PropertyBag4 properties);

	protected abstract void DrawProtected(DocumentBuilder3 builder, PropertyBag4 properties);

	protected ShapeRenderer4()
	{
	}

	/// <summary>
	/// Draws without properties.
	/// </summary>
	internal void DrawDefault(DocumentBuilder3 builder)
	{
		// Properties are passed as null, so DrawInternal implementations must accept null.
		DrawInternal(builder, null);
	}

	/// <summary>
	/// Draws without properties.
	/// </summary>
	internal void DrawDefaultProtected(DocumentBuilder3 builder)
	{
		// Properties are passed as null, so DrawProtected implementations must accept null.
		DrawProtected(builder, null);
	}
}
