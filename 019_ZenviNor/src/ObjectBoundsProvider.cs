/// <summary>
/// Reads the record as PackedBounds2 and uses its first value as a handle-table index. For a
/// ShapeLayout it pads the anchor box by the fourth value horizontally and the third vertically;
/// left 10 with padding 2 becomes 8.
/// </summary>
internal sealed class ObjectBoundsProvider : RectangleUnionBase
{
	internal override RenderResult2 CreateOutput(ShapeRecord5 record, RenderBridge bridge, DeviceContext2 context)
	{
		var sh = (PackedBounds2)(object)record;
		if (sh.GetFirstValue() >= context.GetHandleTable().Length)
			return RenderResult2.cdwc();

		var m = context.GetHandleTable()[sh.GetFirstValue()] as ShapeLayout;

		if (m != null)
		{
			var bbox = m.GetAnchor();
			return RenderResult2.cdwd(bbox.GetLeft() - sh.GetFourthValue(),
					bbox.GetTop() - sh.GetThirdValue(),
					bbox.GetRight() + sh.GetFourthValue(),
					bbox.GetBottom() + sh.GetThirdValue());
		}
		return RenderResult2.cdwc();
	}
}
