/*
 * Reads and writes the body of an arc record, which is two points followed by a bounding
 * rectangle. Both methods reject any object that is not a WmfArc.
 */
using System;
using SelneNo.FileFormats.Wmf.Objects;

internal sealed class ArcRecordHandler : WmfRecordHandler2
{
    public override void ReadRecord(WmfObject wmfObject, WmfReader reader, WmfRecord record)
    {
        if (!(wmfObject is WmfArc wo))
        {
            throw new ArgumentException(this.GetType().Name + " extract data from the incompatible object " + wmfObject.GetType().Name);
        }

        // Fields are read in stored order: end point, then start point, then rectangle.
        // WriteRecord emits them in the same order, so a read followed by a write keeps the
        // layout.
        wo.EndArc = reader.ReadSwappedPoint();
        wo.StartArc = reader.ReadSwappedPoint();
        wo.Rectangle = reader.ReadBoundsFromEdges();
    }

    public override void WriteRecord(WmfObject wmfObject, BinaryStreamWriter writer)
    {
        if (!(wmfObject is WmfArc wo))
        {
            throw new ArgumentException(this.GetType().Name + " extract data from the incompatible object " + wmfObject.GetType().Name);
        }
        
        writer.WritePointYFirst(wo.EndArc);
        writer.WritePointYFirst(wo.StartArc);
        writer.WriteRectangleSwapped(wo.Rectangle);
    }
}
