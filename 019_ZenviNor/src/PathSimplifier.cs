/// <summary>
/// Rescales contours, each a list of point paths, and removes redundant points from every path. The
/// contours passed to the constructor are only read. ScaleAndSimplify builds new holders,
/// multiplying X and Y by one ratio and setting the third and fourth components to 0 and 1. It then
/// passes each scaled path through SimplifyPath with the same tolerance.
/// </summary>
internal sealed class PathSimplifier
{
    private readonly System.Collections.Generic.List<EntryListHolder2> contours;
    public PathSimplifier(System.Collections.Generic.List<EntryListHolder2> contours) {
        this.contours = contours;
    }
    /// <summary>
    /// The ratio is tolerance divided by BitmapContourExtractor.scale times factor. For example,
    /// tolerance 1, scale 4 and factor 2 give 0.125.
    /// </summary>
    public System.Collections.Generic.List<EntryListHolder2> ScaleAndSimplify(double tolerance, int factor) {
        double ratio = tolerance / (BitmapContourExtractor.scale * factor);
        System.Collections.Generic.List<ZenviNor.Primitives.Point3D> points;
        System.Collections.Generic.List<EntryListHolder2> result = new System.Collections.Generic.List<EntryListHolder2>();
        foreach (EntryListHolder2 contour in contours)
        {
            System.Collections.Generic.List<PointListHolder> paths = new System.Collections.Generic.List<PointListHolder>();
            foreach (PointListHolder path in contour.GetEntries())
            {
                points = new System.Collections.Generic.List<ZenviNor.Primitives.Point3D>();
                foreach (ZenviNor.Primitives.Point3D point in path.GetPoints())
                {
                    points.Add(new ZenviNor.Primitives.Point3D(point.X * ratio, point.Y * ratio, 0, 1));
                }
                points = SimplifyPath(points, tolerance);
                paths.Add(new PointListHolder(points));
            }
            result.Add(new EntryListHolder2(paths));
        }
        return result;
    }

    /// <summary>
    /// Always keeps the first and last points and decides for each point in between. With a
    /// tolerance of 0.0001 or more, a point is dropped when it lies closer than the threshold to
    /// the last kept point; the threshold is the smaller of tolerance times 0.001 and 0.001, so
    /// tolerance 0.5 gives 0.0005. Below 0.0001 the threshold is 1e-8, and a point is dropped when
    /// the step from the last kept point, divided by span, equals the step to the next point. As a
    /// result, runs of evenly spaced points on a line collapse to their ends.
    /// </summary>
    private static System.Collections.Generic.List<ZenviNor.Primitives.Point3D> SimplifyPath(System.Collections.Generic.List<ZenviNor.Primitives.Point3D> points, double tolerance) {
        double threshold = tolerance < 0.0001 ? 0.00000001 : System.Math.Min(tolerance * 0.001f, 0.001f);
        System.Collections.Generic.List<ZenviNor.Primitives.Point3D> simplified = new System.Collections.Generic.List<ZenviNor.Primitives.Point3D>();
        // Indexing points[0] throws for an empty path, so each path must hold at least one point.
        simplified.Add(points[0]);
        System.Collections.Generic.List<ZenviNor.Primitives.Point3D> result = simplified;
        // span counts the steps from the last kept point to the current one. It grows only in the
        // fine mode, so in the other mode it stays 1.
        int span = 1;
        int index = 0;
        double deltaX, deltaY;
        bool fine = tolerance < 0.0001;
        for (index = 1; index < points.Count - 1; index++)
        {
            deltaX = (result[result.Count - 1].X - points[index].X) / span;
            deltaY = (result[result.Count - 1].Y - points[index].Y) / span;
            if (!fine)
            {
                if (System.Math.Sqrt(System.Math.Pow(deltaX, 2) + System.Math.Pow(deltaY, 2)) < threshold)
                    continue;
            }
            else
            {
                double nextX = points[index].X - points[index + 1].X;
                double nextY = points[index].Y - points[index + 1].Y;
                if (System.Math.Abs(deltaX - nextX) < threshold && System.Math.Abs(deltaY - nextY) < threshold)
                {
                    ++span;
                    continue;
                }
            }
            result.Add(points[index]);
            span = 1;
        }
        // A single-point path already holds its only point, so it is not added twice.
        if (points.Count > 1)
            result.Add(points[points.Count - 1]);
        return result;
    }
}
