/// <summary>
/// Reads the context's viewport, sets its location from the record's pair with the second value
/// first, writes it back and returns a default result.
/// </summary>
internal sealed class SetOffsetHandler : RectangleUnionBase
{
	internal override RenderResult2 CreateOutput(ShapeRecord5 record, RenderBridge bridge, DeviceContext2 context)
	{
		ShortValuePair pair = (ShortValuePair)record;
		IntRectangle viewport = context.GetViewportRect();
		viewport.SetLocation(new IntPoint((int)pair.GetSecondValue(), (int)pair.GetFirstValue()));
		context.SetViewportRect(viewport);
		return RenderResult2.CreateDefault();
	}
}
