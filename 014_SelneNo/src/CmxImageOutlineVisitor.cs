/*
 * Bounds calculator for CMX image specs that treats an outline as the image rectangle: its width
 * comes from the bound box and its height from the first image's aspect ratio. The four corners
 * are transformed by the current matrix and folded into min and max, then hasPens is set.
 */
using SelneNo;
using SelneNo.FileFormats.Cmx.ObjectModel.Specs;
using SelneNo.FileFormats.Cmx.ObjectModel.Styles;

internal sealed class CmxImageOutlineVisitor : BoundsCalculator2<CmxImageSpec>
{
    public CmxImageOutlineVisitor(CmxImageSpec profile) : base(profile)
    {
    }

    public override void VisitOutline(CmxOutline pen, ref PointF min, ref PointF max, ref bool hasPens)
    {
        PointF[] points = new PointF[4];
        float width = this.state.BoundBox.Width;
        var image = this.state.Images[0];
        // Example: box width 100 with a 400 by 200 image gives height 100 * 200 / 400 = 50.
        float height = width * image.Height / image.Width;
        // The rectangle spans from BoundBox.Y - height up to BoundBox.Y.
        points[0] = new PointF(this.state.BoundBox.X, this.state.BoundBox.Y - height);
        points[1] = new PointF(points[0].X + width, points[0].Y);
        points[2] = new PointF(points[1].X, points[1].Y + height);
        points[3] = new PointF(points[0].X, points[2].Y);

        this.state.Matrix.TransformPoints(points);

        foreach (var pt in points)
        {
            this.ClampMaximum(ref min, pt.X, pt.Y, 0f);
            this.ClampMinimum(ref max, pt.X, pt.Y, 0f);
        }

        hasPens = true;
    }
}
