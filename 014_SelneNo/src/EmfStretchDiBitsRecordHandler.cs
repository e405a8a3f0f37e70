/*
 * Converts the body of an EMF StretchDIBits record to and from an EmfStretchDiBits object, with
 * the embedded device-independent bitmap handled by WmfDibRecord. On read, the four offset and
 * size fields are kept only long enough to locate the bitmap. On write, they are recomputed from
 * the bitmap by WmfDibRecord.GetBitmapLayout, then written, and the bitmap is appended.
 */
using System.IO;
using SelneNo.FileFormats.Emf.Emf.Consts;
using SelneNo.FileFormats.Emf.Emf.Records;
using SelneNo.FileFormats.Wmf.Consts;

internal sealed class EmfStretchDiBitsRecordHandler : EmfRecordHandlerBase
{
    public override bool ReadRecord(ref EmfRecord record, BinaryReader reader, ReadContext context)
    {
        // Bitmap offsets count from the start of the record, which lies 8 bytes before the current
        // position because the record's type and size fields have already been read.
        long recordStart = reader.BaseStream.Position - 8L;
        EmfStretchDiBits stretchDiBits = new EmfStretchDiBits(record);
        stretchDiBits.Bounds = RectangleIO.ReadRectangle(reader);
        stretchDiBits.XDest = reader.ReadInt32();
        stretchDiBits.YDest = reader.ReadInt32();
        stretchDiBits.XSrc = reader.ReadInt32();
        stretchDiBits.YSrc = reader.ReadInt32();
        stretchDiBits.CxSrc = reader.ReadInt32();
        stretchDiBits.CySrc = reader.ReadInt32();
        int bitmapInfoOffset = reader.ReadInt32();
        int bitmapInfoSize = reader.ReadInt32();
        int bitsOffset = reader.ReadInt32();
        int bitsSize = reader.ReadInt32();
        stretchDiBits.UsageSrc = (EmfDibColors)reader.ReadInt32();
        stretchDiBits.BitBltRasterOperation = (WmfTernaryRasterOperation)reader.ReadInt32();
        stretchDiBits.CxDest = reader.ReadInt32();
        stretchDiBits.CyDest = reader.ReadInt32();
        // The usage value is cast from the EMF enum to the WMF enum, keeping its number, so the
        // WMF bitmap reader can be reused here.
        WmfDibRecord dibRecord = new WmfDibRecord(
            recordStart,
            stretchDiBits.Size,
            bitmapInfoOffset,
            bitmapInfoSize,
            bitsOffset,
            bitsSize,
            (WmfColorUsageEnum)stretchDiBits.UsageSrc);
        stretchDiBits.SourceBitmap = dibRecord.ReadBitmap(reader);
        record = stretchDiBits;
        return true;
    }

    public override void WriteRecord(EmfRecord record, BinaryWriter writer, ConfigHolder config)
    {
        EmfStretchDiBits stretchDiBits = record as EmfStretchDiBits;
        RectangleIO.WriteRectangle(writer, stretchDiBits.Bounds);
        writer.Write(stretchDiBits.XDest);
        writer.Write(stretchDiBits.YDest);
        writer.Write(stretchDiBits.XSrc);
        writer.Write(stretchDiBits.YSrc);
        writer.Write(stretchDiBits.CxSrc);
        writer.Write(stretchDiBits.CySrc);
        int bitmapInfoOffset, bitmapInfoSize, bitsOffset, bitsSize;
        // The bitmap info starts right after the fixed fields: the 8 header bytes, plus the bytes
        // already written, plus 32 bytes for the eight ints still to come. With the body written
        // from position 0, that is 8 + 40 + 32 = 80. The layout must be computed before the four
        // offset and size ints, since their values come from it.
        WmfDibRecord.GetBitmapLayout(
            8 + (int)writer.BaseStream.Position + 32,
            stretchDiBits.SourceBitmap,
            out bitmapInfoOffset,
            out bitmapInfoSize,
            out bitsOffset,
            out bitsSize);
        writer.Write(bitmapInfoOffset);
        writer.Write(bitmapInfoSize);
        writer.Write(bitsOffset);
        writer.Write(bitsSize);
        writer.Write((int)stretchDiBits.UsageSrc);
        writer.Write((int)stretchDiBits.BitBltRasterOperation);
        writer.Write(stretchDiBits.CxDest);
        writer.Write(stretchDiBits.CyDest);
        WmfDibRecord.WriteBitmap(writer, stretchDiBits.SourceBitmap, bitmapInfoOffset, bitsOffset);
    }
}
