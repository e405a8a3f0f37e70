/*
 * Handles WMF line-to records. It either moves the target's position or draws a line from the
 * path's last point.
 */
using System;
using SelneNo.FileFormats.Wmf.Objects;

internal sealed class LineToRenderer : WmfRecordHandler
{
    public override void Render(WmfObject record, bool positionOnly, IPositionable target)
    {
        WmfLineTo lineTo = record as WmfLineTo;

        if (lineTo == null)
        {
            throw new ArgumentException(GetType().Name + StringDecoder.DecodeString(312921183) + record.GetType().Name);
        }

        // Position-only passes update the location without adding geometry.
        if (positionOnly)
        {
            target.SetPosition(lineTo.Point);
            return;
        }

        SelneNo.Point point = lineTo.Point;
        target.GetPathBuilder().AddLine(target.GetPathBuilder().GetLastPoint().ToPointF(), (SelneNo.PointF)point);
        // Moving the current point lets the next record start where this line ends.
        target.GetPathBuilder().SetCurrentPoint((SelneNo.PointF)point);
    }
}
