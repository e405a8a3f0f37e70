/// <summary>
/// Sets the context's window rectangle to the record's size, the second value as width and the
/// first as height, stores the rectangle back, and reports success.
/// </summary>
internal sealed class TransformRunner : RectangleUnionBase
{
	internal override RenderResult2 CreateOutput(ShapeRecord5 record, RenderBridge bridge, DeviceContext2 context)
	{
		ShortPairBox shortPairBox = (ShortPairBox)record;
		IntRectangle rectangle = context.GetWindowRect();
		rectangle.SetWidth(shortPairBox.GetSecondValue());
		rectangle.SetHeight(shortPairBox.GetFirstValue());
		context.SetWindowRect(rectangle);
		return RenderResult2.Success();
	}
}
