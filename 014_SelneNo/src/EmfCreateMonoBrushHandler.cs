/*
 * Reads and writes an EMF mono-brush record: brush index, colour usage, four bitmap layout
 * integers, then the bitmap data, which WmfDibRecord decodes and encodes.
 */
using System.IO;
using SelneNo.FileFormats.Emf.Emf.Consts;
using SelneNo.FileFormats.Emf.Emf.Records;
using SelneNo.FileFormats.Wmf.Consts;

/// <summary>
/// EMF mono records processor class.
/// </summary>
internal sealed class EmfCreateMonoBrushHandler : EmfRecordHandlerBase
{
    /// <summary>
    /// Processes mono brush record.
    /// </summary>
    public override bool ReadRecord(ref EmfRecord record, BinaryReader reader, ReadContext ctx)
    {
        // Step back 8 bytes from the current position to get the record's start offset, which the
        // DIB reader uses with the size.
        long recordStart = reader.BaseStream.Position - 8;

        EmfCreateMonoBrush rec = new EmfCreateMonoBrush(record);
        rec.IhBrush = reader.ReadInt32(); // BrushIndex
        rec.Usage = (EmfDibColors)reader.ReadInt32();

        int width = reader.ReadInt32();
        int height = reader.ReadInt32();
        int bmpStride = reader.ReadInt32();
        int bmpSize = reader.ReadInt32();
        WmfDibRecord dib = new WmfDibRecord(recordStart, rec.Size, width, height, bmpStride, bmpSize, (WmfColorUsageEnum)rec.Usage);
        rec.BitmapBuffer = dib.ReadBitmap(reader);

        // The generic record passed by reference is replaced by the typed one.
        record = rec;
        return true;
    }

    /// <summary>
    /// Writes mono brush record.
    /// </summary>
    public override void WriteRecord(EmfRecord record, BinaryWriter writer, ConfigHolder ctx)
    {
        EmfCreateMonoBrush rec = new EmfCreateMonoBrush(record);

        writer.Write(rec.IhBrush);
        writer.Write((int)rec.Usage);

        int width, height, bmpStride, bmpSize;
        // The added 16 covers the four layout integers written just below. This places the offset
        // past them, where the bitmap begins.
        WmfDibRecord.GetBitmapLayout(8 + (int)writer.BaseStream.Position + 16, rec.BitmapBuffer, out width, out height, out bmpStride, out bmpSize);

        writer.Write(width);
        writer.Write(height);
        writer.Write(bmpStride);
        writer.Write(bmpSize);
        WmfDibRecord.WriteBitmap(writer, rec.BitmapBuffer, width, bmpStride);
    }
}
