/*
 * Serializes an ImageBoundsRecord as a single RectangleF. Read wraps the incoming flags in a new
 * record and replaces v with it. Write emits only the bounds.
 */
using System.IO;

internal sealed class PayloadSerializer2 : HeaderCodec
{
    public override bool Read(ref CadEntityFlags v, BinaryReader r, DecoderTables3 f)
    {
        var record = new ImageBoundsRecord(v);
        record.SetBounds(RectangleFSerializer.ReadRectangleF(r));
        v = record;
        return true;
    }

    public override void Write(CadEntityFlags v, BinaryWriter w, ResourceHolder7 f)
    {
        RectangleFSerializer.WriteRectangleF((v as ImageBoundsRecord).GetBounds(), w);
    }
}
