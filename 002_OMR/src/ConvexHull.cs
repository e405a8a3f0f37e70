/*
 * Computes the convex hull of a point array with the monotone chain method. The points are sorted
 * by X and then by Y. A lower chain and an upper chain are built, popping any point that does not
 * make a left turn (cross product at most zero), so collinear edge points are dropped. Arrays of
 * zero or one point are returned as they are.
 */
using Aspose.OMR.Model.Elementary;
using System.Linq;

internal static class ConvexHull
{
    internal static Point[] ComputeHull(Point[] p)
    {

        var n = p.Length;

        if (n <= 1)
            return p;

        var result = new Point[2 * n];

        //Sort points lexicographically
        p = p
            .OrderBy(id => id.X)
            .ThenBy(id => id.Y)
            .ToArray();

        // Build lower hull
        int k = 0;
        for (int i = 0; i < n; ++i)
        {
            while (k >= 2 && calculateCross(result[k - 2], result[k - 1], p[i]) <= 0)
                k--;
            result[k++] = p[i];
        }

        // Build upper hull
        for (int i = n - 2, t = k + 1; i >= 0; i--)
        {
            while (k >= t && calculateCross(result[k - 2], result[k - 1], p[i]) <= 0)
                k--;
            result[k++] = p[i];
        }

        // The final point repeats the first hull point, so it is cut off. For the unit square this
        // leaves (0,0),(1,0),(1,1),(0,1).
        result = result
            .Take(k - 1)
            .ToArray();

        return result;
    }

    private static double calculateCross(Point origin, Point a, Point b)
    {
        return (a.X - origin.X) * (b.Y - origin.Y) - (a.Y - origin.Y) * (b.X - origin.X);
    }
}
