/*
 * Finds the outer bounds of a rotated CMX rectangle. It builds the four corners from the center,
 * width, height and angle in CmxObjectContext. Each corner and the outline's line width go to
 * ClampMax on rectDst and ClampMin on rectSrc, and the call is marked handled.
 */
using SelneNo;
using SelneNo.FileFormats.Cmx.ObjectModel.Specs;
using SelneNo.FileFormats.Cmx.ObjectModel.Styles;

internal sealed class CmxRectangleBounds : BoundsCalculator3<CmxRectangleSpec>
{
    public override void AccumulateBounds(CmxOutline styleContext, ref PointF rectDst, ref PointF rectSrc, ref bool handled)
    {
        PointF[] points = new PointF[4];
        // Corners run (min,min), (max,min), (max,max), (min,max); center (10,10) with size 4×2
        // gives (8,9), (12,9), (12,11), (8,11).
        points[0] = new PointF(CmxObjectContext.CenterX - CmxObjectContext.Width / 2f, CmxObjectContext.CenterY - CmxObjectContext.Height / 2f);
        points[1] = new PointF(points[0].X + CmxObjectContext.Width, points[0].Y);
        points[2] = new PointF(points[1].X, points[1].Y + CmxObjectContext.Height);
        points[3] = new PointF(points[0].X, points[2].Y);
        if (CmxObjectContext.Angle != 0f)
        {
            Matrix matrix = new Matrix();
            // Rotation is about the center: shift it to the origin, rotate, shift back.
            matrix.Translate(-CmxObjectContext.CenterX, -CmxObjectContext.CenterY, MatrixOrder.Append);
            matrix.Rotate((float)AngleConverter.bpcz(CmxObjectContext.Angle), MatrixOrder.Append);
            matrix.Translate(CmxObjectContext.CenterX, CmxObjectContext.CenterY, MatrixOrder.Append);
            matrix.TransformPoints(points);
        }

        // Without an outline, the corners are used with zero width.
        float lineWidth = ((styleContext != null) ? styleContext.LineWidth : 0f);
        foreach (PointF p in points)
        {
            ClampMax(ref rectDst, p.X, p.Y, lineWidth);
            ClampMin(ref rectSrc, p.X, p.Y, lineWidth);
        }

        handled = true;
    }
}
