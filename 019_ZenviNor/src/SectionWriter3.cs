/*
 * Writes a closed-curve fill record: key, tension narrowed to float, segment count, then the
 * points in one of three encodings. The extended flag takes precedence over IsFillClosed, and the
 * point array must be of the matching type or the cast throws.
 */
using System.IO;

internal sealed class SectionWriter3 : ValueSerializer3
{
	internal override void Write2(PacketHeader3 streamContainer, Stream stream)
	{
		FillClosedCurveRecord ccg = (FillClosedCurveRecord)streamContainer;
		BinaryWriter writer = new BinaryWriter(stream);

		writer.Write(ccg.GetKey());

		writer.Write((float)ccg.GetTension());
		writer.Write(ccg.GetSegmentCount());

		if (ccg.GetExtendedFlag())
		{
			ArrayWriters2.WriteSizePairs((ValuePair2[])ccg.GetPoints(), writer);
		}
		else if (ccg.IsFillClosed())
		{
			ArrayWriters2.WriteIndexPairs((ShortPoint2[])ccg.GetPoints(), writer);
		}
		else
		{
			ArrayWriters2.WriteOffsetPairs((FloatPair[])ccg.GetPoints(), writer);
		}
	}
}
