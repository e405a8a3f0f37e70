/// <summary>
/// Creates the output rectangle from a packet header record
/// </summary>
internal sealed class BoundsRectangleProvider : RectangleUnionBase
{
	internal override RenderResult2 CreateOutput(ShapeRecord5 record, RenderBridge bridge, DeviceContext2 context)
	{
		// The cast throws InvalidCastException for any record that is not a PacketHeader2.
		PacketHeader2 header = (PacketHeader2)record;
		// Each code is narrowed to int, so values above int.MaxValue wrap to negative numbers.
		return new RenderResult2((int)header.GetFourthCode(), (int)header.GetThirdCode(), (int)header.GetChecksum(), (int)header.GetSequence());
	}
}
