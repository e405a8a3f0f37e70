/// <summary>
/// Registers a fresh placeholder object with the context, then returns an empty render result.
/// </summary>
internal sealed class EmptyResultProcessor : RectangleUnionBase
{
	internal override RenderResult2 CreateOutput(ShapeRecord5 record, RenderBridge bridge, DeviceContext2 context)
	{
		context.RegisterHandle(new object());
		return RenderResult2.CreateEmpty();
	}
}
