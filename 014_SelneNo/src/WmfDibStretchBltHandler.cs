/*
 * Reads a DIB stretch-blit record into a WmfDibStrechBlt and writes one back in the same field
 * order. The order is a 32-bit raster operation, then source height, width, y and x, then
 * destination height, width, y and x as 16-bit values, and last the source DIB. Both directions
 * throw ArgumentException, naming the handler and the object's actual type, when the object is the
 * wrong type.
 */
using System;
using SelneNo.FileFormats.Wmf.Consts;
using SelneNo.FileFormats.Wmf.Objects;

internal sealed class WmfDibStretchBltHandler : WmfRecordHandler
{
    public WmfDibStretchBltHandler()
    {
    }

    public override void ProcessRecord(WmfObject destination, BinaryStreamReader source, WmfRecord record)
    {
        WmfDibStrechBlt wmfDibStrechBlt = destination as WmfDibStrechBlt;
        // The type test runs before any field is used, so a wrong type throws here instead of
        // failing on a null reference.
        if (!(destination is WmfDibStrechBlt))
        {
            throw new ArgumentException(GetType().Name + StringTable.GetString(1522765660) + destination.GetType().Name);
        }

        // Unlike BitBlt, this record always carries a DIB.
        wmfDibStrechBlt.RasterOperation = (WmfTernaryRasterOperation)source.ReadInt32();
        wmfDibStrechBlt.SrcHeight = source.ReadInt16();
        wmfDibStrechBlt.SrcWidth = source.ReadInt16();
        wmfDibStrechBlt.YSrc = source.ReadInt16();
        wmfDibStrechBlt.XSrc = source.ReadInt16();
        wmfDibStrechBlt.DestHeight = source.ReadInt16();
        wmfDibStrechBlt.DestWidth = source.ReadInt16();
        wmfDibStrechBlt.YDest = source.ReadInt16();
        wmfDibStrechBlt.XDest = source.ReadInt16();
        // Passes the record's existing SourceBitmap with RGB colour usage and record.Size; no
        // value from the call is assigned back.
        WmfDibSerializer.ReadDibBitmap(wmfDibStrechBlt.SourceBitmap, source, WmfColorUsageEnum.DIB_RGB_COLORS, record.Size);
    }

    public override void SelectObjectHandle(WmfObject source, WmfWriter destination)
    {
        WmfDibStrechBlt wmfDibStrechBlt = source as WmfDibStrechBlt;
        if (wmfDibStrechBlt == null)
        {
            throw new ArgumentException(GetType().Name + StringTable.GetString(1522765660) + source.GetType().Name);
        }

        destination.WriteInt32((int)wmfDibStrechBlt.RasterOperation);
        destination.WriteInt16(wmfDibStrechBlt.SrcHeight);
        destination.WriteInt16(wmfDibStrechBlt.SrcWidth);
        destination.WriteInt16(wmfDibStrechBlt.YSrc);
        destination.WriteInt16(wmfDibStrechBlt.XSrc);
        destination.WriteInt16(wmfDibStrechBlt.DestHeight);
        destination.WriteInt16(wmfDibStrechBlt.DestWidth);
        destination.WriteInt16(wmfDibStrechBlt.YDest);
        destination.WriteInt16(wmfDibStrechBlt.XDest);
        WmfDibSerializer.WriteDibBitmap(wmfDibStrechBlt.SourceBitmap, destination);
    }
}
