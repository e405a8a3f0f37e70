/// <summary>
/// Offsets the context's clip rectangle by the record's height, then its width, each truncated to
/// int, and stores the result.
/// </summary>
internal sealed class SizeWriter : RectangleUnionBase
{
	internal override RenderResult2 CreateOutput(ShapeRecord5 record, RenderBridge bridge, DeviceContext2 context)
	{
		SizeRecord2 size = (SizeRecord2)(object)record;
		IntRectangle clip = context.GetClipRect();
		clip.Offset((int)size.Height(), (int)size.Width());
		context.SetClipRect(clip);
		return RenderResult2.cdwc();
	}
}
