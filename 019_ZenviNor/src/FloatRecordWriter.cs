/*
 * Writes the curve kind as a float and three tolerances, then the points in one of two layouts.
 */
using System.IO;

internal sealed class FloatRecordWriter : ValueSerializer3
{
    internal override void Write2(PacketHeader3 header, Stream stream)
    {
        FloatRecord record = (FloatRecord)header;
        BinaryWriter writer = new BinaryWriter(stream);

        writer.Write((float)record.GetCurveKind());
        writer.Write(record.GetFirstTolerance());
        writer.Write(record.GetSecondTolerance());
        writer.Write(record.GetThirdTolerance());

        // The flag picks the layout, so the points array must be of the matching element type or
        // the cast throws.
        if (record.UsesShortPoints())
        {
            ArrayWriters2.WriteIndexPairs((ShortPoint2[])record.GetPoints(), writer);
            return;
        }

        ArrayWriters2.WriteOffsetPairs((FloatPair[])record.GetPoints(), writer);
    }
}
