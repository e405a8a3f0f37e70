/*
 * Reads and writes the body of an EMF bit-block-transfer record. The body holds the destination
 * rectangle, raster operation, source origin and transform, background color, color usage, and
 * four offset/size fields that locate the source bitmap header and bits. On read, those offsets
 * are resolved against the record start, and a WmfDibRecord pulls the bitmap out of the stream. On
 * write, the offsets are computed from the current stream position, because the bitmap is written
 * straight after the fixed fields.
 */
using System.IO;
using SelneNo.FileFormats.Emf.Emf.Records;
using SelneNo.FileFormats.Wmf.Consts;

internal sealed class BitBltRecordHandler : EmfRecordHandler2
{
    public BitBltRecordHandler()
    {
    }

    public override bool ReadRecord(ref SelneNo.FileFormats.Emf.Emf.Records.EmfRecord record, BinaryReader reader, EmfPlusObjectState metaState)
    {
        // Offsets stored in the record count from its start, which lies 8 bytes before the current
        // position, so this method must be entered with the reader just past those 8 bytes.
        long recordStart = reader.BaseStream.Position - 8L;

        var bitBlt = new EmfBitBlt(record);
        bitBlt.Bounds = RectangleSerializer.ReadRectangle(reader);
        bitBlt.XDest = reader.ReadInt32();
        bitBlt.YDest = reader.ReadInt32();
        bitBlt.CxDest = reader.ReadInt32();
        bitBlt.CyDest = reader.ReadInt32();
        bitBlt.BitBltRasterOperation = (WmfTernaryRasterOperation)reader.ReadInt32();
        bitBlt.XSrc = reader.ReadInt32();
        bitBlt.YSrc = reader.ReadInt32();
        bitBlt.XformSrc = MatrixSerializer.ReadMatrix(reader);
        bitBlt.BkSrcArgb32Color = RgbColorSerializer.ReadRgb(reader);
        bitBlt.UsageSrc = (SelneNo.FileFormats.Emf.Emf.Consts.EmfDibColors) reader.ReadInt32();
        int offBmiSrc = reader.ReadInt32();
        var cbBmiSrc = reader.ReadInt32();
        int offBitsSrc = reader.ReadInt32();
        int cbBitsSrc = reader.ReadInt32();

        // The DIB context gets the record start and size together with the four offset/size
        // values, so the bitmap header and bits are read at recordStart plus each offset.
        var context = new WmfDibRecord(recordStart, bitBlt.Size, offBmiSrc, cbBmiSrc, offBitsSrc, cbBitsSrc, (WmfColorUsageEnum)bitBlt.UsageSrc);

        bitBlt.SourceBitmap = context.ReadBitmap(reader);

        record = bitBlt;

        return true;
    }

    public override void WriteRecord(SelneNo.FileFormats.Emf.Emf.Records.EmfRecord record, BinaryWriter writer, RecordWriteContext converter)
    {
        var bitBlt = record as EmfBitBlt;
        RectangleSerializer.WriteRectangle(writer, bitBlt.Bounds);
        writer.Write(bitBlt.XDest);
        writer.Write(bitBlt.YDest);
        writer.Write(bitBlt.CxDest);
        writer.Write(bitBlt.CyDest);
        writer.Write((int)bitBlt.BitBltRasterOperation);
        writer.Write(bitBlt.XSrc);
        writer.Write(bitBlt.YSrc);
        MatrixSerializer.WriteMatrix(writer, bitBlt.XformSrc);
        RgbColorSerializer.WriteRgb(writer, bitBlt.BkSrcArgb32Color);
        writer.Write((int)bitBlt.UsageSrc);
        // since headers will follow right after the header that is currently written and required offsets can not
        // be calculated beforehand, calc them now
        const int HEADERS_OFFSET = 8;
        int offBmiSrc;
        int cbBmiSrc;
        int offBitsSrc;
        int cbBitsSrc;
        // The base passed here is the current position plus the 16 bytes of the four int fields
        // written next, plus HEADERS_OFFSET, so the computed offsets point just past those fields.
        // For example, position 84 gives a base of 8 + 84 + 16 = 108.
        WmfDibRecord.ComputeLayout(HEADERS_OFFSET + (int)writer.BaseStream.Position + 16, bitBlt.SourceBitmap, out offBmiSrc, out cbBmiSrc, out offBitsSrc, out cbBitsSrc);
        writer.Write(offBmiSrc);
        writer.Write(cbBmiSrc);
        writer.Write(offBitsSrc);
        writer.Write(cbBitsSrc);

        // The bitmap must be written last, at the offsets just emitted, so that the values written
        // above match where its header and bits actually land.
        WmfDibRecord.WriteBitmap(writer, bitBlt.SourceBitmap, offBmiSrc, offBitsSrc);
    }
}
