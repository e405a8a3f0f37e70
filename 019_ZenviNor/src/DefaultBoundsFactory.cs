/// <summary>
/// Ignores its inputs and returns RenderResult2.Empty() for every record.
/// </summary>
internal sealed class DefaultBoundsFactory : RectangleUnionBase {
	
	internal override RenderResult2 CreateOutput(ShapeRecord5 record,RenderBridge bridge,DeviceContext2 context) {
		return RenderResult2.Empty();
	}
}
