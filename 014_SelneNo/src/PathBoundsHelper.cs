/*
 * Computes axis-aligned bounds of point arrays and of paths, and produces a path from a path's
 * bounds resized to fit within a target rectangle.
 */
using System;
using System.Drawing;
using Aspose.Rendering;

internal static class PathBoundsHelper
{
    public static PathBoundsHelper.BoundsAccumulator CreateBounds(PointF[] points)
    {
        // An empty array leaves the sentinels in place, minPoint at float.MaxValue and maxPoint at
        // float.MinValue, so Min greater than Max signals no points.
        var bounds = new PathBoundsHelper.BoundsAccumulator();
        foreach (var point in points)
        {
            bounds.Include(point);
        }
        return bounds;
    }
    
    public static GarmenixPath FitPathToRect(GarmenixPath path, RectangleF rect)
    {
        System.Drawing.PointF min;
        min = new System.Drawing.PointF(float.MaxValue, float.MaxValue);
        System.Drawing.PointF max;
        max = new System.Drawing.PointF(float.MinValue, float.MinValue);
        path.akxa(ref min, ref max, null);
        var bounds = new RectangleF(min.X, min.Y, max.X - min.X, max.Y - min.Y);
        // Result is the bounds shifted by rect's origin, each side the smaller of the two sizes:
        // bounds (2,3,10,4) and rect (5,5,6,8) give (7,8,6,4).
        return GarmenixPath.dptx(new RectangleF(bounds.X + rect.X, bounds.Y + rect.Y, Math.Min(bounds.Width, rect.Width), Math.Min(bounds.Height, rect.Height)));
    }
    
    internal sealed class BoundsAccumulator
    {
        public PointF maxPoint = new PointF(float.MinValue, float.MinValue);
        public PointF minPoint = new PointF(float.MaxValue, float.MaxValue);
        
        public BoundsAccumulator()
        {
        }
        
        public void Include(PointF point)
        {
            this.minPoint.X = Math.Min(this.minPoint.X, point.X);
            this.minPoint.Y = Math.Min(this.minPoint.Y, point.Y);
            this.maxPoint.X = Math.Max(this.maxPoint.X, point.X);
            this.maxPoint.Y = Math.Max(this.maxPoint.Y, point.Y);
        }
    }
}
