/*
 * Reads and writes an EMF stretch-blit record: destination rectangle, raster operation, source
 * origin, transform, background color, color usage, source extents and an embedded bitmap. On
 * read, WmfDibRecord uses the four offset and size fields to find the bitmap relative to the
 * record start. On write, the bitmap layout is worked out before those fields are written, and the
 * bitmap follows the fixed fields.
 */
using System.IO;
using SelneNo.FileFormats.Emf.Emf.Consts;
using SelneNo.FileFormats.Emf.Emf.Records;
using SelneNo.FileFormats.Emf.MetaFiles;
using SelneNo.FileFormats.Wmf;
using SelneNo.FileFormats.Wmf.Consts;
using SelneNo.FileFormats.Wmf.Objects;

internal sealed class EmfStretchBltHandler : EmfRecordHandlerBase
{
    public override bool ReadRecord(ref EmfRecord record, BinaryReader reader, ReadContext context)
    {
        // The 8 header bytes have already been consumed, so subtracting them gives the record
        // start, which is the base for the bitmap offsets read below.
        long recordStart = reader.BaseStream.Position - 8;
        EmfStretchBlt stretchBlt = new EmfStretchBlt(record);
        stretchBlt.Bounds = RectangleIO.ReadRectangle(reader);
        stretchBlt.XDest = reader.ReadInt32();
        stretchBlt.YDest = reader.ReadInt32();
        stretchBlt.CxDest = reader.ReadInt32();
        stretchBlt.CyDest = reader.ReadInt32();
        stretchBlt.BitBltRasterOperation = (WmfTernaryRasterOperation)reader.ReadInt32();
        stretchBlt.XSrc = reader.ReadInt32();
        stretchBlt.YSrc = reader.ReadInt32();
        stretchBlt.XformSrc = MatrixIO.ReadMatrix(reader);
        stretchBlt.Argb32BkColorSrc = ColorIO.ReadColor(reader);
        stretchBlt.UsageSrc = (EmfDibColors)reader.ReadInt32();
        int bitmapInfoOffset = reader.ReadInt32();
        int bitmapInfoSize = reader.ReadInt32();
        int bitsOffset = reader.ReadInt32();
        int bitsSize = reader.ReadInt32();
        stretchBlt.CxSrc = reader.ReadInt32();
        stretchBlt.CySrc = reader.ReadInt32();
        // The offsets and sizes only locate the bitmap; WmfDibRecord reads it from the record
        // start and size, with the usage cast to the WMF enum.
        WmfDibRecord dibRecord = new WmfDibRecord(recordStart, stretchBlt.Size, bitmapInfoOffset, bitmapInfoSize, bitsOffset, bitsSize, (WmfColorUsageEnum)stretchBlt.UsageSrc);
        stretchBlt.SourceBitmap = dibRecord.ReadBitmap(reader);
        record = stretchBlt;
        return true;
    }

    public override void WriteRecord(EmfRecord record, BinaryWriter writer, ConfigHolder config)
    {
        EmfStretchBlt stretchBlt = record as EmfStretchBlt;
        RectangleIO.WriteRectangle(writer, stretchBlt.Bounds);
        writer.Write(stretchBlt.XDest);
        writer.Write(stretchBlt.YDest);
        writer.Write(stretchBlt.CxDest);
        writer.Write(stretchBlt.CyDest);
        writer.Write((int)stretchBlt.BitBltRasterOperation);
        writer.Write(stretchBlt.XSrc);
        writer.Write(stretchBlt.YSrc);
        MatrixIO.WriteMatrix(writer, stretchBlt.XformSrc);
        ColorIO.WriteColor(writer, stretchBlt.Argb32BkColorSrc);
        writer.Write((int)stretchBlt.UsageSrc);
        int bitmapInfoOffset, bitmapInfoSize, bitsOffset, bitsSize;
        // The 24 covers the four offset and size fields plus CxSrc and CySrc still to be written,
        // and the 8 matches the header length subtracted on read; at position 92 the bitmap starts
        // at 124.
        WmfDibRecord.GetBitmapLayout(8 + (int)writer.BaseStream.Position + 24, stretchBlt.SourceBitmap, out bitmapInfoOffset, out bitmapInfoSize, out bitsOffset, out bitsSize);
        writer.Write(bitmapInfoOffset);
        writer.Write(bitmapInfoSize);
        writer.Write(bitsOffset);
        writer.Write(bitsSize);
        writer.Write(stretchBlt.CxSrc);
        writer.Write(stretchBlt.CySrc);
        // This must stay after CySrc so the bitmap lands at the offsets just written.
        WmfDibRecord.WriteBitmap(writer, stretchBlt.SourceBitmap, bitmapInfoOffset, bitsOffset);
    }
}
