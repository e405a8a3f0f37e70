/// <summary>
/// Multiplies the state's world transform by the record's matrix, appending when the record's flag
/// is set and otherwise prepending.
/// </summary>
internal sealed class ImageBlockWriter : StrategyBase
{
	protected override void ApplyCore(PacketHeader3 header, RenderState11 state)
	{
		MultiplyWorldTransformRecord record = (MultiplyWorldTransformRecord)header;
		state.GetWorldTransform().Multiply(record.GetTransform().ToMatrix(), record.GetTransformFlag() ? MatrixOrder.Append : MatrixOrder.Prepend);
	}
}
