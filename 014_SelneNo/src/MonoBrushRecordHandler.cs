/*
 * Reads and writes the payload of an EMF monochrome-brush creation record: brush index, color
 * usage, then four offset and size fields that locate a device-independent bitmap. Reading
 * rebuilds the record object and loads the bitmap through WmfDibRecord. Writing has
 * WmfDibRecord.ComputeLayout compute the offsets, writes them, and then writes the bitmap.
 */
using System.IO;

using SelneNo.FileFormats.Wmf.Consts;

using SelneNo.FileFormats.Emf.Emf.Consts;

using SelneNo.FileFormats.Emf.Emf.Records;

internal sealed class MonoBrushRecordHandler : EmfRecordHandler2
{
    public MonoBrushRecordHandler()
    {
        
    }
    public override bool ReadPayload(ref EmfRecord record, BinaryReader reader, EmfPlusObjectState context)
    {
        // Subtracting 8 steps back over the record's type and size header, so the DIB offsets are
        // read relative to the start of the record.
        var streamRecordOffset = reader.BaseStream.Position - 8L;
        var emfCreateMonoBrush = new EmfCreateMonoBrush(record);
        emfCreateMonoBrush.IhBrush = reader.ReadInt32();
        emfCreateMonoBrush.Usage = (EmfDibColors)reader.ReadInt32();
        var offBmiSrc = reader.ReadInt32();
        var offBitsSrc = reader.ReadInt32();
        var cbBmiSrc = reader.ReadInt32();
        var cbBitsSrc = reader.ReadInt32();
        var brushDib = new WmfDibRecord(streamRecordOffset, emfCreateMonoBrush.Size, offBmiSrc, offBitsSrc, cbBmiSrc, cbBitsSrc, (WmfColorUsageEnum)emfCreateMonoBrush.Usage);
        emfCreateMonoBrush.BitmapBuffer = brushDib.ReadBitmap(reader);
        record = emfCreateMonoBrush;
        return true;
    }
    public override void WritePayload(EmfRecord record, BinaryWriter writer, RecordWriteContext context)
    {
        var emfCreateMonoBrush = new EmfCreateMonoBrush(record);
        writer.Write(emfCreateMonoBrush.IhBrush);
        writer.Write((int)emfCreateMonoBrush.Usage);
        int offBmiSrc;
        int offBitsSrc;
        int cbBmiSrc;
        int cbBitsSrc;
        // The bitmap offset base is 8 header bytes plus the current position plus the 16 bytes of
        // the four fields written next. If the stream starts at the payload, the position is 8
        // here and the bitmap starts at 32.
        WmfDibRecord.ComputeLayout(8 + (int)writer.BaseStream.Position + 16, emfCreateMonoBrush.BitmapBuffer, out offBmiSrc,
            out offBitsSrc, out cbBmiSrc, out cbBitsSrc);
        writer.Write(offBmiSrc);
        writer.Write(offBitsSrc);
        writer.Write(cbBmiSrc);
        writer.Write(cbBitsSrc);
        WmfDibRecord.WriteBitmap(writer, emfCreateMonoBrush.BitmapBuffer, offBmiSrc, cbBmiSrc);
    }
}
