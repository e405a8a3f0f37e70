/// <summary>
/// Produces an empty render result; the only side effect is registering the record's link handle
/// with the device context.
/// </summary>
internal sealed class BlankRenderer : RectangleUnionBase
{
	internal override RenderResult2 CreateOutput(ShapeRecord5 record, RenderBridge bridge, DeviceContext2 context)
	{
		LinkedItemHolder2 holder = (LinkedItemHolder2)record;
		context.RegisterHandle(holder.GetLink2());
		return RenderResult2.CreateEmpty();
	}
}
