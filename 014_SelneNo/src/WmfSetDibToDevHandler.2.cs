/*
 * Reads and writes the fields of a WmfSetDibToDev record in one fixed order, with the bitmap last,
 * so a written record reads back field for field.
 */
using System;

using SelneNo.FileFormats.Wmf;

using SelneNo.FileFormats.Wmf.Consts;

using SelneNo.FileFormats.Wmf.Graphics;

using SelneNo.FileFormats.Wmf.Records;

using SelneNo.FileFormats.Wmf.Objects;

internal sealed class WmfSetDibToDevHandler : WmfRecordHandler
{
    public WmfSetDibToDevHandler()
    {
    }

    public override void ProcessRecord(WmfObject wmfObject, BinaryStreamReader reader, WmfRecord record)
    {
        WmfSetDibToDev setDib = wmfObject as WmfSetDibToDev;
        // Any other object type throws an ArgumentException that names this handler's type and the
        // type it received.
        if (setDib == null)
            throw new ArgumentException(this.GetType().Name + StringTable.GetString(1522765660) + wmfObject.GetType().Name);
        // Order: colour usage, scan count, start scan, DIB position, height, width, destination
        // position, then the bitmap; points are read y first.
        setDib.ColorUsage = (WmfColorUsageEnum)reader.ReadUInt16();
        setDib.ScanCount = reader.ReadUInt16();
        setDib.StartScan = reader.ReadUInt16();
        setDib.DibPos = reader.ReadPointYX();
        setDib.Height = reader.ReadUInt16();
        setDib.Width = reader.ReadUInt16();
        setDib.DestPos = reader.ReadPointYX();
        // The bitmap reader receives the colour usage read above and the record size.
        WmfDibSerializer.ReadDibBitmap(setDib.Dib, reader, setDib.ColorUsage, record.Size);
    }

    public override void SelectObjectHandle(WmfObject wmfObject, WmfWriter writer)
    {
        WmfSetDibToDev setDib = wmfObject as WmfSetDibToDev;
        if (setDib == null)
            throw new ArgumentException(this.GetType().Name + StringTable.GetString(1522765691) + wmfObject.GetType().Name);
        // This must match the order in which ProcessRecord reads, or every later field of a
        // written record is misaligned.
        writer.WriteUInt16((int)setDib.ColorUsage);
        writer.WriteUInt16(setDib.ScanCount);
        writer.WriteUInt16(setDib.StartScan);
        writer.WritePointYX(setDib.DibPos);
        writer.WriteUInt16(setDib.Height);
        writer.WriteUInt16(setDib.Width);
        writer.WritePointYX(setDib.DestPos);
        WmfDibSerializer.WriteDibBitmap(setDib.Dib, writer);
    }
}
