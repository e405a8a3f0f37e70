/*
 * Reads a BitBlt metafile record into a WmfBitBlt and writes one back. The fields are a raster
 * operation, source height, width and position, then a 16-bit reserved value only when no bitmap
 * follows. After that come destination height, width and position, and finally the optional bitmap
 * handled by WmfBitmap16Serializer. The reader decides from the record size whether the bitmap is
 * present, the writer from whether the object has a non-empty bitmap, so both must keep the same
 * field order.
 */
using System;
using SelneNo.FileFormats.Wmf.Consts;
using SelneNo.FileFormats.Wmf.Objects;

internal sealed class WmfBitBltHandler : WmfRecordHandler
{
    public WmfBitBltHandler()
    {
    }

    public override void ProcessRecord(WmfObject destination, BinaryStreamReader source, WmfRecord record)
    {
        WmfBitBlt wmfBitBlt = destination as WmfBitBlt;
        if (wmfBitBlt == null)
        {
            throw new ArgumentException(GetType().Name + StringTable.GetString(1522765660) + destination.GetType().Name);
        }

        // Example: if the record type's high byte is 9, a size of 12 means no bitmap, and any
        // other size means a bitmap follows.
        bool hasBitmap = record.Size != ((short)record.RecordType >> 8) + 3;
        wmfBitBlt.RasterOperation = (WmfTernaryRasterOperation)source.ReadUInt32();
        wmfBitBlt.SrcHeight = source.ReadInt16();
        wmfBitBlt.SrcWidth = source.ReadInt16();
        wmfBitBlt.SrcPosition = source.ReadPointYX();
        if (!hasBitmap)
        {
            wmfBitBlt.Reserved = source.ReadInt16();
        }

        wmfBitBlt.DestHeight = source.ReadInt16();
        wmfBitBlt.DestWidth = source.ReadInt16();
        wmfBitBlt.DstPosition = source.ReadPointYX();
        if (hasBitmap)
        {
            wmfBitBlt.Bitmap = new WmfBitmap16();
            WmfBitmap16Serializer.Read(wmfBitBlt.Bitmap, source, false);
        }
    }

    public override void SelectObjectHandle(WmfObject source, WmfWriter destination)
    {
        WmfBitBlt wmfBitBlt = source as WmfBitBlt;
        if (wmfBitBlt == null)
        {
            throw new ArgumentException(GetType().Name + StringTable.GetString(1522765691) + source.GetType().Name);
        }

        // The raster operation is read and written as 32 bits, so a round trip keeps the
        // record layout.
        destination.WriteUInt32((int)wmfBitBlt.RasterOperation);
        destination.WriteInt16(wmfBitBlt.SrcHeight);
        destination.WriteInt16(wmfBitBlt.SrcWidth);
        destination.WritePoint(wmfBitBlt.SrcPosition);
        // A bitmap with no bits counts as absent, so the reserved value is written in its place
        // and the bitmap is not written.
        if (wmfBitBlt.Bitmap == null || wmfBitBlt.Bitmap.Bits.Length == 0)
        {
            destination.WriteInt16(wmfBitBlt.Reserved);
        }

        destination.WriteInt16(wmfBitBlt.DestHeight);
        destination.WriteInt16(wmfBitBlt.DestWidth);
        destination.WritePoint(wmfBitBlt.DstPosition);
        if (wmfBitBlt.Bitmap != null && wmfBitBlt.Bitmap.Bits.Length != 0)
        {
            WmfBitmap16Serializer.Write(wmfBitBlt.Bitmap, destination);
        }
    }
}
