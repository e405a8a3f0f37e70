/*
 * Draws a WMF StretchDib record, or in measure-only mode just reports its destination rectangle to
 * the target. Any other record type raises ArgumentException.
 */
using System;
using System.Drawing;
using SelneNo.FileFormats.Wmf.Objects;

internal sealed class StretchDibHandler : WmfRecordHandler
{
    public override void Execute(WmfObject obj, bool measureOnly, IPositionable target)
    {
        var stretchDib = obj as WmfStretchDib;
        if (stretchDib == null)
        {
            throw new ArgumentException(GetType().Name + " can't draw " + obj.GetType().Name);
        }

        if (measureOnly)
        {
            // Measuring truncates the destination coordinates to integers, while drawing below
            // keeps them as floats.
            target.SetPosition(new SelneNo.Rectangle(new SelneNo.Point((int)stretchDib.XDest, (int)stretchDib.YDest), new SelneNo.Size((int)stretchDib.DestWidth, (int)stretchDib.DestHeight)));
            return;
        }

        Rectangle sourceRect = new Rectangle((int)stretchDib.XSrc, (int)stretchDib.YSrc, (int)stretchDib.SrcWidth, (int)stretchDib.SrcHeight);

        var pointF = new PointF((float)stretchDib.XDest, (float)stretchDib.YDest);

        var sizeF = new SizeF((float)stretchDib.DestWidth, (float)stretchDib.DestHeight);

        // The source rectangle of the bitmap is stretched to the destination point and size using
        // the record's raster operation.
        target.__n5494c4c189119ddac4bbeb55().bxzl(stretchDib.SourceBitmap, sourceRect, pointF, sizeF, stretchDib.RasterOperation);
    }
}
