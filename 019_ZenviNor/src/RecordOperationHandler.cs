/// <summary>
/// Builds an integer rectangle from the record's short bounds, passing bottom, right, top and left
/// to FromEdges in that order. It wraps the rectangle in a StoreHandle, applies the context's
/// combined transform and adds the handle to the default pen.
/// </summary>
internal sealed class RecordOperationHandler : EntityReaderBase
{
	internal override void ReadFrom(ShapeRecord5 record, RenderBridge bridge, DeviceContext2 context)
	{
		ShortBounds bounds = (ShortBounds)record;
		StoreHandle handle = new StoreHandle(IntRectangle.FromEdges(bounds.GetBottom(), bounds.GetRight(), bounds.GetTop(), bounds.GetLeft()));
		handle.Apply(context.BuildCombinedTransform());
		context.GetDefaultPen().Add(handle);
	}
}
