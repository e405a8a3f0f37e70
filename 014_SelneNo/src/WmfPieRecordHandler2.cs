/*
 * Reads and writes a WMF pie record on a WmfPie as Radial2, then Radial1, then the bounding
 * rectangle. The write side uses the same order, so a written record reads back into the same
 * fields. Both methods reject any object that is not a WmfPie with an ArgumentException that names
 * the handler type and the type it was given.
 */
using System;
using SelneNo.FileFormats.Wmf.Objects;
using Point = SelneNo.Point;

internal sealed class WmfPieRecordHandler2 : WmfRecordHandler2
{
    public override void ReadPieRecord(WmfObject wmfObject, WmfReader reader, WmfRecord record)
    {
        WmfPie pie;
        if ((pie = wmfObject as WmfPie) == null)
        {
            throw new ArgumentException(this.GetType().Name + StringDecoder.DecodeString(312920616) +
                                       wmfObject.GetType().Name);
        }

        pie.Radial2 = reader.ReadSwappedPoint();
        pie.Radial1 = reader.ReadSwappedPoint();
        pie.Rectangle = reader.ReadBoundsFromEdges();
    }

    public override void WritePieRecord(WmfObject wmfObject, BinaryStreamWriter writer)
    {
        WmfPie pie;
        if ((pie = wmfObject as WmfPie) == null)
        {
            throw new ArgumentException(this.GetType().Name + StringDecoder.DecodeString(312920581) +
                                       wmfObject.GetType().Name);
        }

        Point radial2 = pie.Radial2;
        writer.WritePointYFirst(radial2);
        Point radial1 = pie.Radial1;
        writer.WritePointYFirst(radial1);
        writer.WriteRectangleSwapped(pie.Rectangle);
    }
}
