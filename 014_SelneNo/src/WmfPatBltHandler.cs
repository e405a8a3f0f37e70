/*
 * Reads and writes a WMF PatBlt record's fields: a 32-bit raster operation, height and width as
 * 16-bit values, then a point. WriteRecord emits them in the same order ApplyRecord reads them,
 * with the point written Y first to mirror ReadSwappedPoint; both throw ArgumentException for any
 * other object type.
 */
using System;
using SelneNo.FileFormats.Wmf.Consts;
using SelneNo.FileFormats.Wmf.Objects;

internal sealed class WmfPatBltHandler : WmfRecordHandler2
{
    public override void ApplyRecord(WmfObject obj, WmfReader reader, WmfRecord record)
    {
        if (obj is not WmfPatBlt patBlt)
            throw new ArgumentException(this.GetType().Name + "can't be used with record: " + obj.GetType().Name);
        patBlt.RasterOperation = (WmfTernaryRasterOperation)reader.ReadInt32();
        patBlt.Height = reader.ReadInt16();
        patBlt.Width = reader.ReadInt16();
        patBlt.Point = reader.ReadSwappedPoint();
    }

    public override void WriteRecord(WmfObject value, BinaryStreamWriter writer)
    {
        if (value is not WmfPatBlt r)
            throw new ArgumentException(this.GetType().Name + "can't be used with record: " + value.GetType().Name);
        writer.WriteDword((int)r.RasterOperation);
        writer.WriteShort(r.Height);
        writer.WriteShort(r.Width);
        writer.WritePointYFirst(r.Point);
    }
}
