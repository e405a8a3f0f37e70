/*
 * Writes a BezierRecord as its count followed by its items, with the item writer chosen by the
 * record's flags.
 */
using System.IO;

internal sealed class ContentSerializer : ValueSerializer3
{
	internal override void Write2(PacketHeader3 encodableObject, Stream encodeTo)
	{
		BezierRecord record = (BezierRecord)encodableObject;
		BinaryWriter writer = new BinaryWriter(encodeTo);
		writer.Write(record.GetCount());
		// Flag eleven is tested before flag fourteen, and float pairs are the fallback; the items
		// array must be of the matching type or the cast throws.
		if (record.GetFlagEleven())
		{
			ArrayWriters2.WriteSizePairs((ValuePair2[])record.GetItems(), writer);
		}
		else if (record.GetFlagFourteen())
		{
			ArrayWriters2.WriteIndexPairs((ShortPoint2[])record.GetItems(), writer);
		}
		else
		{
			ArrayWriters2.WriteOffsetPairs((FloatPair[])record.GetItems(), writer);
		}
	}
}
