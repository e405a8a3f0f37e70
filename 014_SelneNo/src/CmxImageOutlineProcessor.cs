/*
 * Finds the drawn extent of a CMX image object. It builds the image rectangle in object space,
 * maps its four corners through the object's matrix and folds each corner into the running min and
 * max, then marks the bounds as present.
 */
using SelneNo;
using SelneNo.FileFormats.Cmx.ObjectModel.Specs;
using SelneNo.FileFormats.Cmx.ObjectModel.Styles;

#nullable disable

internal sealed class CmxImageOutlineProcessor : BoundsCalculator3<CmxImageSpec>
{
    public override void AccumulateBounds(CmxOutline outline, ref PointF min, ref PointF max, ref bool hasBounds)
    {
        RectangleF boundBox = CmxObjectContext.BoundBox;
        float width = boundBox.Width;
        CmxRasterImage image = CmxObjectContext.Images[0];
        // The height keeps the first raster image's aspect ratio at the bound-box width, so a
        // 100-wide box over a 200x100 image gives 50.
        float height = width * (float)image.Height / (float)image.Width;
        PointF[] points = new PointF[4];
        boundBox = CmxObjectContext.BoundBox;
        points[0] = new PointF(boundBox.X, boundBox.Y - height);
        points[1] = new PointF(points[0].X + width, points[0].Y);
        points[2] = new PointF(points[1].X, points[1].Y + height);
        points[3] = new PointF(points[0].X, points[2].Y);
        CmxObjectContext.Matrix.TransformPoints(points);
        foreach (PointF point in points)
        {
            ClampMax(ref min, point.X, point.Y, 0f);
            ClampMin(ref max, point.X, point.Y, 0f);
        }

        hasBounds = true;
    }
}
