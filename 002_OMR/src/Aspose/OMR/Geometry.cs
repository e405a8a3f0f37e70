/*
 * Measures closed polygons given as arrays of points. The last point is always joined back to the
 * first, so callers pass each vertex once.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using Aspose.OMR.Model.Elementary;
using Newtonsoft.Json;
namespace Aspose.OMR
{
    static class Geometry
    {
        /// <summary>
        /// Adds the length of each edge between neighbouring points, then the closing edge from the
        /// last point to the first. For a square (0,0),(2,0),(2,2),(0,2) this gives 2+2+2+2 = 8. An
        /// empty array throws on points[0], and a single point gives 0.
        /// </summary>
        internal static double Perimeter(Aspose.OMR.Model.Elementary.Point[] points)
        {
            double perimeter = 0d;
            int count = points.Length;
            for (int i = 0; i < count - 1; i++)
            {
                perimeter += Math.Sqrt(((points[i].X - points[i + 1].X) * (points[i].X - points[i + 1].X)) + ((points[i].Y - points[i + 1].Y) * (points[i].Y - points[i + 1].Y)));
            }
            perimeter += Math.Sqrt(((points[0].X - points[count - 1].X) * (points[0].X - points[count - 1].X)) + ((points[0].Y - points[count - 1].Y) * (points[0].Y - points[count - 1].Y)));
            return perimeter;
        }

        /// <summary>
        /// Sums the trapezoid terms (x₂−x₁)·(y₂+y₁)/2 over every edge, including the closing edge
        /// added by the copy. For the square (0,0),(2,0),(2,2),(0,2) the terms are 0, 0, −4 and 0,
        /// so the result is 4. Math.Abs makes the result the same for clockwise and
        /// counter-clockwise order.
        /// </summary>
        internal static double Area(Aspose.OMR.Model.Elementary.Point[] points)
        {
            var closed = new System.Collections.Generic.List<Aspose.OMR.Model.Elementary.Point>(points);
            closed.Add(closed[0]);
            double area = 0d;
            for (int i = 0; i < points.Length; i++)
            {
                // Casting the difference to double first makes the multiplication and the halving
                // use floating point.
                area += ((double)(closed[i + 1].X - closed[i].X)) * (closed[i + 1].Y + closed[i].Y) / 2;
            }
            return Math.Abs(area);
        }
    }

}
