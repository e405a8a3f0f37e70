/// <summary>
/// Looks up a brush by the record's second value and a pen handle by its first value, and draws
/// only when both exist. It takes the handle's bounds from the bridge and grows them on each side
/// by the fourth value horizontally and the third value vertically. The top-left, top-right and
/// bottom-left corners of that grown box become the three anchors of an affine matrix built from
/// the original rect. A clone of the handle has the matrix applied, has Set called with the
/// original handle, and is loaded into the bridge with the brush.
/// </summary>
internal sealed class LabelPlacer : RasterOperationRenderer
{
	internal override void RenderCore(ShapeRecord5 record, RenderBridge bridge, DeviceContext2 context)
	{
		PackedBounds2 bounds = (PackedBounds2)record;
		DisposableResource brush = context.GetBrushHandle(bounds.GetSecondValue());
		StoreHandle handle = context.GetPenHandle(bounds.GetFirstValue());
		if (brush != null && handle != null)
		{
			FloatRect rect = handle.Find(bridge);
			Offset2D[] insertionAnchorPositions = new Offset2D[3]
			{
				new Offset2D(rect.GetLocation().GetX() - bounds.GetFourthValue(), rect.GetLocation().GetY() - bounds.GetThirdValue()),
				new Offset2D(rect.GetLocation().GetX() - bounds.GetFourthValue() + rect.GetWidth() + bounds.GetFourthValue() * 2f, rect.GetLocation().GetY() - bounds.GetThirdValue()),
				new Offset2D(rect.GetLocation().GetX() - bounds.GetFourthValue(), rect.GetLocation().GetY() - bounds.GetThirdValue() + rect.GetHeight() + bounds.GetThirdValue() * 2f)
			};
			AffineMatrix8 matrix = new AffineMatrix8(rect, insertionAnchorPositions);
			StoreHandle clone = handle.Clone();
			clone.Apply(matrix);
			clone.Set(handle);
			bridge.Load(brush, clone);
		}
	}
}
