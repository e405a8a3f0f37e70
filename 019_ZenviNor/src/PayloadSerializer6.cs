/*
 * Reads and writes a RegionRecord2 as an Int32 count, an Int32 rectangle count, then the
 * rectangles. The rectangles are integer rectangles when IsLocked is true and RectangleF values
 * otherwise. Write keeps Read's field order.
 */
using System.IO;

internal sealed class PayloadSerializer6 : HeaderCodec
{
    public override bool Read(ref CadEntityFlags flags, BinaryReader reader, DecoderTables3 tables)
    {
        RegionRecord2 record = new RegionRecord2(flags);
        record.SetCount(reader.ReadInt32());
        int num = reader.ReadInt32();
        if (record.IsLocked())
        {
            record.SetRects(RectangleIO2.ReadRectangles(num, reader));
        }
        else
        {
            record.SetRects(RectangleFSerializer.ReadRectangleFArray(num, reader));
        }
        // The new record replaces the caller's flags through the ref parameter.
        flags = record;
        return true;
    }

    public override void Write(CadEntityFlags flags, BinaryWriter writer, ResourceHolder7 resources)
    {
        RegionRecord2 record = flags as RegionRecord2;
        writer.Write(record.GetCount());
        writer.Write(record.GetRects().Length);
        if (record.IsLocked())
        {
            RectangleIO2.WriteRectangles(record.GetRects(), writer);
            return;
        }
        RectangleFSerializer.WriteRectangleFArray(record.GetRects(), writer);
    }
}
