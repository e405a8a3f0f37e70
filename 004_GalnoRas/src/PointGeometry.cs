/*
 * Converts between rectangles and flat lists of points read in groups of four, and sorts each such
 * group. ToQuadPoints writes four corners per rectangle. ToRectangles reads a rectangle back from
 * the first three points of each group. SortQuadPoints trims the list to whole groups and orders
 * each group with PointComparer.
 */
using System.Collections.Generic;
using System.Drawing;

internal static class PointGeometry
{
    private sealed class PointComparer : IComparer<GalnoRas.Annotation.Models.Point>
    {
        /// <summary>
        /// Orders by X, then by Y, with exact float equality; e.g. (0, 10) sorts before (5, 2), and
        /// (0, 2) sorts before (0, 10).
        /// </summary>
        public int Compare(GalnoRas.Annotation.Models.Point a, GalnoRas.Annotation.Models.Point b)
        {
            if (a.X == b.X && a.Y == b.Y)
            {
                return 0;
            }
            if (a.X > b.X || (a.X == b.X && a.Y > b.Y))
            {
                return 1;
            }
            return -1;
        }
    }

    public static List<RectangleF> ToRectangles(IList<GalnoRas.Annotation.Models.Point> offsets)
    {
        GalnoRas.Annotation.Models.Point point;
        List<RectangleF> list = new List<RectangleF>();
        int num = 3;
        // Runs once per complete group of four; a trailing partial group is ignored, and the
        // fourth point of each group is never read.
        while (num < offsets.Count)
        {
            point = offsets[num - 3];
            float x = point.X;
            float y = point.Y;
            point = offsets[num - 2];
            float x2 = point.X;
            point = offsets[num - 3];
            float width = x2 - point.X;
            point = offsets[num - 3];
            float y2 = point.Y;
            point = offsets[num - 1];
            // Width is x1 − x0 and height is y0 − y2; e.g. (0,10), (5,10), (0,2), (5,2) gives X 0,
            // Y 10, width 5, height 8.
            RectangleF item = new RectangleF(x, y, width, y2 - point.Y);
            list.Add(item);
            num += 4;
        }
        return list;
    }

    public static List<GalnoRas.Annotation.Models.Point> ToQuadPoints(List<RectangleF> rectangles)
    {
        List<GalnoRas.Annotation.Models.Point> list = new List<GalnoRas.Annotation.Models.Point>();
        foreach (RectangleF rectangle in rectangles)
        {
            list.Add(new GalnoRas.Annotation.Models.Point(rectangle.X, rectangle.Y));
            list.Add(new GalnoRas.Annotation.Models.Point(rectangle.X + rectangle.Width, rectangle.Y));
            list.Add(new GalnoRas.Annotation.Models.Point(rectangle.X, rectangle.Y + rectangle.Height));
            list.Add(new GalnoRas.Annotation.Models.Point(rectangle.X + rectangle.Width, rectangle.Y + rectangle.Height));
        }
        return list;
    }

    public static List<GalnoRas.Annotation.Models.Point> SortQuadPoints(List<GalnoRas.Annotation.Models.Point> offsets)
    {
        List<GalnoRas.Annotation.Models.Point> list = new List<GalnoRas.Annotation.Models.Point>();
        PointComparer comparer = new PointComparer();
        // Changes the caller's list: points past the last whole group of four are removed from it
        // before sorting.
        while (offsets.Count % 4 != 0)
        {
            offsets.RemoveAt(offsets.Count - 1);
        }
        for (int i = 0; i < offsets.Count; i += 4)
        {
            List<GalnoRas.Annotation.Models.Point> range = offsets.GetRange(i, 4);
            range.Sort(comparer);
            list.AddRange(range);
        }
        return list;
    }
}
