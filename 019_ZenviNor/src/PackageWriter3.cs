/*
 * Serializes a DrawClosedCurveRecord: the scale as a float, then the level, then the items in one
 * of three pair formats chosen by the record's flags.
 */
using System.IO;

internal sealed class PackageWriter3 : ValueSerializer3
{
	internal override void Write2(PacketHeader3 header, Stream stream)
	{
		DrawClosedCurveRecord record = (DrawClosedCurveRecord)header;
		BinaryWriter writer = new BinaryWriter(stream);
		writer.Write((float)record.GetScale());
		writer.Write(record.GetLevel());
		// Locked is checked before visible, and the items must match the chosen array type or the
		// cast throws.
		if (record.IsLocked())
		{
			ArrayWriters2.WriteSizePairs((ValuePair2[])record.GetItems(), writer);
			return;
		}
		if (record.IsVisible())
		{
			ArrayWriters2.WriteIndexPairs((ShortPoint2[])record.GetItems(), writer);
			return;
		}
		ArrayWriters2.WriteOffsetPairs((FloatPair[])record.GetItems(), writer);
	}
}
