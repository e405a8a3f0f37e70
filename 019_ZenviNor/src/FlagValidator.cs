/// <summary>
/// Casts the record to UintBox, sets the context's text-dirty flag to whether its value is zero,
/// and returns an empty result.
/// </summary>
internal sealed class FlagValidator : RectangleUnionBase
{
	internal override RenderResult2 CreateOutput(ShapeRecord5 record, RenderBridge bridge, DeviceContext2 context)
	{
		UintBox box = (UintBox)record;
		context.SetTextDirty(box.GetUintValue() == 0);
		return RenderResult2.Empty();
	}
}
