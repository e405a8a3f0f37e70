/*
 * Reads and writes a bounds record as four 32-bit integers in left, top, right, bottom order, 16
 * bytes in all.
 */
using System.IO;

internal sealed class JutSerializer : RecordSerializer4
{
    public override bool Read(ref ImageWrapper2 record, BinaryReader reader, DecoderTables3 tables)
    {
        BoundsRecord3 bounds = new BoundsRecord3(record);
        bounds.SetLeft(reader.ReadInt32());
        bounds.SetTop(reader.ReadInt32());
        bounds.SetRight(reader.ReadInt32());
        bounds.SetBottom(reader.ReadInt32());
        // Through the ref parameter the caller receives the new bounds record in place of the one
        // it passed in.
        record = bounds;
        return true;
    }

    public override void Write(ImageWrapper2 record, BinaryWriter writer, ResourceHolder7 resources)
    {
        BoundsRecord3 bounds = record as BoundsRecord3;
        writer.Write(bounds.GetLeft());
        writer.Write(bounds.GetTop());
        writer.Write(bounds.GetRight());
        writer.Write(bounds.GetBottom());
    }
}
