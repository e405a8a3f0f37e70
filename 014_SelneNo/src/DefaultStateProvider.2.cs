/// <summary>
/// Shape that creates a fresh Transform2D each time one is requested.
/// </summary>
internal sealed class DefaultStateProvider : ShapeBase
{
	public DefaultStateProvider(ShapeBase.ChangedHandler a)
		: base(a)
	{
	}

	protected override Transform2D CreateTransform()
	{
		return new Transform2D();
	}
}
