/*
 * Renders one page of an IGES image into a node tree. CreatePage moves every point of each page
 * drawable through the observer matrix, then hands the result to an exporter that writes into the
 * new page node. GetPageBounds runs the page extents through the same point transform, so bounds
 * and content share one coordinate space.
 */
using ZenviNor.FileFormats.Cad;
using ZenviNor.FileFormats.Iges;
using ZenviNor.FileFormats.Iges.Drawables;
using ZenviNor.ImageOptions;
using ZenviNor.Primitives;
using System;

internal sealed class IgesPageRenderer : CadPageRenderer
{
    private IgesImage GetIgesImage()
    {
        return (IgesImage)(object)base.GetSourceImage();
    }

    protected override VisitableNode2 CreatePage(int a)
    {
        VisitableNode2 page = new VisitableNode2();
        // With UseObjectColor no override color is passed; otherwise the options' draw color is
        // converted to ARGB and passed to the exporter.
        ArgbColor3 color = base.GetRasterizationOptions().DrawType == CadDrawTypeMode.UseObjectColor ? null : new ArgbColor3(base.GetRasterizationOptions().DrawColor.ToArgb());
        IEntityAcceptor exporter = new IgesEntityExporter(page, base.GetOptions2(), base.GetRasterizationOptions(), color, this.GetIgesImage());
        foreach (IIgesDrawable drawable in this.GetIgesImage().GetPageDrawables()[a])
        {
            // Cancellation is checked once per drawable, so a long page stops between drawables,
            // not partway through an export.
            base.GetCancellationToken().ThrowIfCancellationRequested();
            ((IVisitable2)this.TransformDrawable(drawable)).Handle(exporter);
        }
        return page;
    }

    private IIgesDrawable TransformDrawable(IIgesDrawable a)
    {
        // Fills a new point array and asks the drawable for its transformed counterpart; the
        // drawable's own AllPoints array is not written to.
        Point3D[] array = new Point3D[a.AllPoints.Length];
        for (int i = 0; i < array.Length; i++)
        {
            array[i] = this.TransformPoint(a.AllPoints[i]);
        }
        return a.GetTransformedDrawable(array);
    }

    private Point3D TransformPoint(Point3D a)
    {
        // When the observer point has no matrix, a default Matrix4 is used instead. The point is
        // extended with W = 1, and the W of the result is dropped.
        double[] array = (base.GetRasterizationOptions().ObserverPoint.GetTransformationMatrix() ?? new Matrix4()).Transform(new double[]
        {
            a.X,
            a.Y,
            a.Z,
            1.0
        });
        return new Point3D(array[0], array[1], array[2]);
    }

    protected override bool GetPageBounds(int a, out Vector3D2 b, out Vector3D2 c)
    {
        Point3D point3D = this.TransformPoint(this.GetIgesImage().GetPageExtents().GetMinPoint(a));
        Point3D point3D2 = this.TransformPoint(this.GetIgesImage().GetPageExtents().GetMaxPoint(a));
        // The transform can flip axes, so the two corners are re-sorted per axis. Z is discarded,
        // and bounds are always reported as available.
        b = new Vector3D2(Math.Min(point3D.X, point3D2.X), Math.Min(point3D.Y, point3D2.Y));
        c = new Vector3D2(Math.Max(point3D.X, point3D2.X), Math.Max(point3D.Y, point3D2.Y));
        return true;
    }

    internal override void ApplyPenOptions(PenOptions a)
    {
        DashPatternHelper.SetPenOptions(a);
    }
}
