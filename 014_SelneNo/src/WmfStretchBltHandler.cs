/*
 * Reads and writes a stretch-blit metafile record in a fixed field order. The order is raster
 * operation, source size and position, an optional reserved word, destination size and position,
 * and an optional 16-bit bitmap. Reading chooses between the two layouts from the record size,
 * while writing chooses from whether Bitmap is null.
 */
using System;
using SelneNo.FileFormats.Wmf.Consts;
using SelneNo.FileFormats.Wmf.Objects;

internal sealed class WmfStretchBltHandler : WmfRecordHandler2
{
    public override void ReadRecord(WmfObject obj, WmfReader reader, WmfRecord record)
    {
        WmfStretchBlt stretchBlt = obj as WmfStretchBlt;
        // A non-matching object throws ArgumentException. A null object instead throws
        // NullReferenceException from obj.GetType().
        if (stretchBlt == null)
            throw new ArgumentException(GetType().Name + StringDecoder.DecodeString(312920616) + obj.GetType().Name);

        // Without a bitmap, the size equals the upper byte of the record type plus 3. For a type
        // whose upper byte is 11, size 14 means no bitmap, and any other size means a bitmap
        // follows the destination point.
        bool hasBitmap = record.Size != ((short)record.RecordType >> 8) + 3;
        stretchBlt.RasterOperation = (WmfTernaryRasterOperation)reader.ReadInt32();
        stretchBlt.SrcHeight = reader.ReadInt16();
        stretchBlt.SrcWidth = reader.ReadInt16();
        stretchBlt.SrcPosition = reader.ReadSwappedPoint();
        if (!hasBitmap)
            stretchBlt.Reserved = reader.ReadInt16();
        stretchBlt.DestHeight = reader.ReadInt16();
        stretchBlt.DestWidth = reader.ReadInt16();
        stretchBlt.DstPosition = reader.ReadSwappedPoint();
        if (hasBitmap)
        {
            stretchBlt.Bitmap = new WmfBitmap16();
            WmfBitmap16Io.ReadBitmap16(stretchBlt.Bitmap, reader, false);
        }
    }

    public override void WriteRecord(WmfObject obj, BinaryStreamWriter writer)
    {
        WmfStretchBlt stretchBlt = obj as WmfStretchBlt;
        if (stretchBlt == null)
            throw new ArgumentException(GetType().Name + StringDecoder.DecodeString(312920581) + obj.GetType().Name);

        writer.WriteDword((int)stretchBlt.RasterOperation);
        writer.WriteShort(stretchBlt.SrcHeight);
        writer.WriteShort(stretchBlt.SrcWidth);
        writer.WritePointYFirst(stretchBlt.SrcPosition);
        // The reserved word is written only when there is no bitmap, mirroring the layout the read
        // side expects.
        if (stretchBlt.Bitmap == null)
            writer.WriteShort(stretchBlt.Reserved);
        writer.WriteShort(stretchBlt.DestHeight);
        writer.WriteShort(stretchBlt.DestWidth);
        writer.WritePointYFirst(stretchBlt.DstPosition);
        if (stretchBlt.Bitmap != null)
            WmfBitmap16Io.WriteBitmap16(stretchBlt.Bitmap, writer);
    }
}
