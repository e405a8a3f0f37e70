/*
 * Reads and writes the EMF record that creates a DIB pattern brush. Reading takes the brush index
 * and color usage, then four 32-bit layout values, and hands the layout to WmfDibRecord to read
 * the bitmap. Writing emits the brush index and usage, then asks WmfDibRecord for sizes and
 * offsets based on the stream position, writes them, and finally writes the bitmap.
 */
using System.IO;
using SelneNo.FileFormats.Emf.Emf.Consts;
using SelneNo.FileFormats.Emf.Emf.Records;
using SelneNo.FileFormats.Wmf.Consts;

internal sealed class EmfDibPatternBrushHandler : EmfRecordHandlerBase
{
    public override bool ReadRecord(ref EmfRecord record, BinaryReader reader,
        ReadContext optionalContextParamsToDecode)
    {
        // The record start is taken as 8 bytes before the current position. It is passed on as the
        // base from which the bitmap offsets are resolved.
        var offBmiSrc = reader.BaseStream.Position - 4 * 2;

        var emfCreateDibPatternBrushPt = new EmfCreateDibPatternBrushPt(record);
        emfCreateDibPatternBrushPt.IhBrush = reader.ReadInt32();
        emfCreateDibPatternBrushPt.Usage = (EmfDibColors)reader.ReadInt32();

        int cbBmi = reader.ReadInt32();
        int cbBits = reader.ReadInt32();

        // The two reads in the argument list run in order after cbBmi and cbBits, so they take the
        // third and fourth layout values.
        var dibRecord = new WmfDibRecord(offBmiSrc, emfCreateDibPatternBrushPt.Size, cbBmi, cbBits, reader.ReadInt32(), reader.ReadInt32(), (WmfColorUsageEnum)emfCreateDibPatternBrushPt.Usage);
        emfCreateDibPatternBrushPt.BitmapBuffer = dibRecord.ReadBitmap(reader);

        record = emfCreateDibPatternBrushPt;

        return true;
    }

    public override void WriteRecord(EmfRecord record, BinaryWriter writer,
        ConfigHolder optionalContextParamsToEncode)
    {
        // The record is expected to be an EmfCreateDibPatternBrushPt; any other type leaves this
        // null and the next line throws.
        var emfCreateDibPatternBrushPt = record as EmfCreateDibPatternBrushPt;

        writer.Write(emfCreateDibPatternBrushPt.IhBrush);
        writer.Write((int)emfCreateDibPatternBrushPt.Usage);

        int cbBmi, cbBits, offBmi, offBits;
        // The layout is computed from where the bitmap will land: the current position plus the
        // four 4-byte fields written next, plus 8. For example, position 8 gives 8 + 8 + 16 = 32.
        WmfDibRecord.GetBitmapLayout(8 + (int)writer.BaseStream.Position + sizeof(int) * 4, emfCreateDibPatternBrushPt.BitmapBuffer, out cbBmi, out cbBits, out offBmi, out offBits);
        writer.Write(cbBmi);
        writer.Write(cbBits);
        writer.Write(offBmi);
        writer.Write(offBits);

        WmfDibRecord.WriteBitmap(writer, emfCreateDibPatternBrushPt.BitmapBuffer, cbBmi, offBmi);
    }
}
