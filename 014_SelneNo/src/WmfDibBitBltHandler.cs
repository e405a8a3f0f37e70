/*
 * Reads and writes a WMF DIBBITBLT record whose layout depends on whether a source bitmap is
 * present. Without one, a reserved 16-bit word follows the source point; with one, a
 * device-independent bitmap follows the destination point. Both methods reject objects that are
 * not WmfDibBitBlt.
 */
using System;
using SelneNo;
using SelneNo.FileFormats.Wmf.Consts;
using SelneNo.FileFormats.Wmf.Objects;

internal sealed class WmfDibBitBltHandler : WmfRecordHandler2
{
    public override void ReadRecord(WmfObject wmfObject, WmfReader reader, WmfRecord record)
    {
        WmfDibBitBlt r = wmfObject as WmfDibBitBlt;
        if (r is null)
        {
            throw new ArgumentException(this.GetType().Name + " handler will not accept " + wmfObject.GetType().Name);
        }

        // There is no bitmap when the record size equals the high byte of the record type plus 3;
        // for example, a high byte of 9 means a size of 12. Any other size means a bitmap follows.
        bool hasSource = record.Size != ((short)record.RecordType >> 8) + 3;
        r.RasterOperation = (WmfTernaryRasterOperation)reader.ReadInt32();
        r.SrcPos = reader.ReadSwappedPoint();
        if (!hasSource)
        {
            r.Reserved = reader.ReadInt16();
        }

        r.Height = reader.ReadInt16();
        r.Width = reader.ReadInt16();
        r.DstPos = reader.ReadSwappedPoint();
        if (hasSource)
        {
            r.Source = new WmfDeviceIndependentBitmap();
            WmfDibSerializer.ReadDeviceIndependentBitmap(r.Source, reader, WmfColorUsageEnum.DIB_PAL_INDICES, record.Size);
        }
    }

    public override void WriteRecord(WmfObject wmfObject, BinaryStreamWriter writer)
    {
        WmfDibBitBlt r = wmfObject as WmfDibBitBlt;
        if (r is null)
        {
            throw new ArgumentException(this.GetType().Name + " handler will not accept " + wmfObject.GetType().Name);
        }

        writer.WriteDword((int)r.RasterOperation);
        writer.WritePointYFirst(r.SrcPos);
        // Writing picks the layout from whether Source is null, the counterpart of the size test
        // used when reading.
        if (r.Source == null)
        {
            writer.WriteShort((short)r.Reserved);
        }

        writer.WriteShort(r.Height);
        writer.WriteShort(r.Width);
        writer.WritePointYFirst(r.DstPos);

        if (r.Source != null)
        {
            WmfDibSerializer.WriteDeviceIndependentBitmap(r.Source, writer);
        }
    }
}
