/// <summary>
/// Casts the shape to PointPosition, then copies its left value into the context's text justify
/// count and its top value into the layout flags.
/// </summary>
internal sealed class ColorRenderer : RectangleUnionBase
{
	internal override RenderResult2 CreateOutput(ShapeRecord5 shape, RenderBridge bridge, DeviceContext2 context)
	{
		PointPosition position = (PointPosition)shape;
		context.SetTextJustifyCount(position.GetLeft());
		context.SetLayoutFlags(position.GetTop());
		return RenderResult2.cdwc();
	}
}
