/// <summary>
/// Saves the device context state and returns the cdwc result.
/// </summary>
internal sealed class EmptyBoundsProvider : RectangleUnionBase
{
	internal override RenderResult2 CreateOutput(ShapeRecord5 record, RenderBridge bridge, DeviceContext2 context)
	{
		context.SaveState();
		return RenderResult2.cdwc();
	}
}
