/// <summary>
/// Casts the record to SixValueRecord and passes its sixth, fifth, fourth and third values, in that
/// order, to RenderResult2.cdwd.
/// </summary>
internal sealed class BoundsConverter : RectangleUnionBase
{
	internal override RenderResult2 CreateOutput(ShapeRecord5 record, RenderBridge bridge, DeviceContext2 context)
	{
		SixValueRecord values = (SixValueRecord)record;
		return RenderResult2.cdwd(values.GetSixthValue(), values.GetFifthValue(), values.GetFourthValue(), values.GetThirdValue());
	}
}
