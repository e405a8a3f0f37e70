/// <summary>
/// Builds a RenderResult2 from four codes of a record that must be a TextHeader; bridge and context
/// are unused.
/// </summary>
internal sealed class BoundsFactory2 : RectangleUnionBase {
	
	internal override RenderResult2 CreateOutput(ShapeRecord5 record,RenderBridge bridge,DeviceContext2 context) {
		TextHeader header = (TextHeader)record;
		return new RenderResult2((int)header.GetFourthCode(),(int)header.GetThirdCode(),(int)header.GetThirdCode2(),(int)header.GetSecondCode2());
	}
}
