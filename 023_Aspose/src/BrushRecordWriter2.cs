/*
 * Serializes a brush record by writing a tag header, then the brush type as a 32-bit value, then
 * the brush's payload through a writer chosen by that type.
 */
using System.IO;

internal sealed class BrushRecordWriter2 : RecordWriterBase
{
    private readonly int size;

    internal BrushRecordWriter2(int size)
    {
        this.size = size;
    }

    internal override void WriteBrush(Record3 record, BinaryWriter writer)
    {
        BrushRecord brush = (BrushRecord)record;
        BinaryWriteHelpers2.WriteTagHeader(((CacheKind)brush).d(), writer);
        writer.Write((uint)brush.jyj());
        // Only the texture-fill writer receives this size, which is the constructor's size less 8.
        int dataSize = this.size - 8;
        // A brush type not listed here gets the header and type but no payload.
        switch (brush.jyj())
        {
            case BrushType.BrushTypeSolidColor:
                new DirectWriter().WriteTo(brush.d(), writer);
                break;
            case BrushType.BrushTypeHatchFill:
                new HatchBrushWriter().vUYiFd(brush.d(), writer);
                break;
            case BrushType.BrushTypeTextureFill:
                new FrameRecordWriter(dataSize).WriteFrame(brush.d(), writer);
                break;
            case BrushType.BrushTypePathGradient:
                new BrushRecordWriter().WriteRecord(brush.d(), writer);
                break;
            case BrushType.BrushTypeLinearGradient:
                new CueWriter().Serialize(brush.d(), writer);
                break;
        }
    }
}
