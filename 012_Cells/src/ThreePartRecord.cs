/*
 * Record of kind 513 holding three ushort values; its size of 6 is their byte count. Write emits
 * kind and size, then the values in constructor order.
 */
using Aspose.Cells.GridDesktop;

#region ThreePartRecord

internal sealed class ThreePartRecord : PayloadRecord
{
	private ushort first;
	private ushort second;
	private ushort third;

	internal ThreePartRecord(ushort firstValue, ushort secondValue, ushort thirdValue)
	{
		this.SetKind(513);
		this.SetSize(6);
		this.first = firstValue;
		this.second = secondValue;
		this.third = thirdValue;
	}

	internal override void Write(ByteSink2 sink)
	{
		sink.bucc(this.GetKind());
		sink.bucc(this.GetSize());
		sink.bucc(this.first);
		sink.bucc(this.second);
		sink.bucc(this.third);
	}
}

#endregion
