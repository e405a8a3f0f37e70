/// <summary>
/// Ignores the record, bridge and context, and always returns RenderResult2.CreateEmpty().
/// </summary>
internal sealed class EmptyResultProvider : RectangleUnionBase {
	internal override RenderResult2 CreateOutput(ShapeRecord5 record, RenderBridge bridge, DeviceContext2 context) {
		return RenderResult2.CreateEmpty();
	}
}
