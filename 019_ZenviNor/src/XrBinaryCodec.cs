/*
 * Serializes a BoundsHolder9 as a rectangle followed by a page size. Read wraps the incoming
 * record in a new BoundsHolder9 and returns it through ref, so Write expects that type and the
 * same field order.
 */
using System.IO;

internal sealed class XrBinaryCodec : RecordSerializer4
{
    public override bool Read(ref ImageWrapper2 record, BinaryReader reader, DecoderTables3 tables)
    {
        BoundsHolder9 attrDef = new BoundsHolder9(record);
        attrDef.SetBounds(RectangleIO.ReadRect(reader));
        attrDef.SetPageSize(SizeSerializer.ReadSize(reader));
        record = attrDef;
        return true;
    }

    public override void Write(ImageWrapper2 record, BinaryWriter bw, ResourceHolder7 resources)
    {
        BoundsHolder9 attrDef = record as BoundsHolder9;
        RectangleIO.WriteRect(bw, attrDef.GetBounds());
        SizeSerializer.WriteSize(bw, attrDef.GetPageSize());
    }
}
