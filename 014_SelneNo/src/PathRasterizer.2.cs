/*
 * Turns a vector path record into one byte of coverage per pixel, sized to the path's own pixel
 * bounds. The constructor runs Initialize once: knot records are grouped into closed figures, each
 * pair of neighbouring knots becomes a cubic Bézier segment with cached coefficients and bounds,
 * and horizontal and vertical scan lines through the bounds collect where the outline crosses
 * them. Crossing keys carry the segment index in their integer part, so the sorted points give the
 * outline in path order for edge drawing, and per-row pixel crossings give the spans that fill
 * tests. Points stay in path units and are divided by scaleX or scaleY to get pixels.
 */
using System;
using System.Collections.Generic;
using SelneNo;
using SelneNo.FileFormats.Core.VectorPaths;
using SelneNo.ShapeSegments;

[Label]
internal sealed class PathRasterizer
{
    private readonly ByteBlockRecordBase path;
    /// <summary>
    /// For each pixel row y, the crossing columns x in ascending order, each mapped to the outline
    /// key it came from; HasCrossing reads it and Rasterize fills between neighbouring entries.
    /// </summary>
    private readonly Dictionary<int, SortedList<int, double>> rows;
    /// <summary>
    /// Crossing points in path units sorted by key, so enumeration follows the path segment by
    /// segment; DrawOutline pairs each with the next and wraps from the last to the first.
    /// </summary>
    private readonly SortedList<double, PointF> outlinePoints;
    private double scaleX;
    private double scaleY;
    /// <summary>
    /// Together with segmentBounds, xCoefficients and yCoefficients, this is one of several arrays
    /// indexed by segment number, all filled once by BuildSegments.
    /// </summary>
    private BezierSegment[] segments;
    private Dictionary<BezierSegment, RectangleF> segmentBounds;
    private double[][] xCoefficients;
    private double[][] yCoefficients;
    /// <summary>
    /// Pixel rectangle spanning every recorded crossing; its size sets the Rasterize buffer and its
    /// origin is subtracted to index into it.
    /// </summary>
    private Rectangle bounds;

    public PathRasterizer(ByteBlockRecordBase value, int w, int h)
    {
        if (value == null)
        {
            throw new ArgumentNullException(StringTable.GetString(1522752129), StringTable.GetString(1522752138));
        }

        if (w <= 0 || h <= 0 || w > 65535 || h > 65535)
        {
            throw new ArgumentOutOfRangeException(string.Format(StringTable.GetString(1522750784), 65535));
        }

        rows = new Dictionary<int, SortedList<int, double>>();
        outlinePoints = new SortedList<double, PointF>();
        path = value;
        // Outline coordinates map to pixels by dividing by this scale, so pixel w-1 lands on
        // 16776960 when w is above 1; for w = 256 the scale is 16776960 / 255 = 65792 units
        // per pixel.
        scaleX = 16776960.0 / Math.Max(w - 1, 1);
        scaleY = 16776960.0 / Math.Max(h - 1, 1);
        // Builds all geometry up front; every public method only reads the state this leaves.
        Initialize();
    }

    public Rectangle GetBounds()
    {
        return bounds;
    }

    private void SetBounds(Rectangle rectangle)
    {
        bounds = rectangle;
    }

    /// <summary>
    /// True only when row y recorded a crossing at exactly column x.
    /// </summary>
    public bool HasCrossing(int x, int y)
    {
        SortedList<int, double> ys;
        if (!rows.TryGetValue(y, out ys))
        {
            return false;
        }

        return ys.ContainsKey(x);
    }

    /// <summary>
    /// Decides by parity of crossings on a ray ending at (x, y): an odd count means inside. The
    /// first ray starts at (-Width/2, -Height) with integer halving; on an even count, a second ray
    /// from (-Width, -Height/2) gets the final say. Bounds of 10 by 6 give starts (-5, -6) and
    /// (-10, -3).
    /// </summary>
    public bool IsInside(double x, double y)
    {
        var r = GetBounds();
        var points = Intersect(-r.Width / 2, -r.Height, x, y);
        if ((points.Count % 2) != 1)
        {
            r = GetBounds();
            points = Intersect(-r.Width, -r.Height / 2, x, y);
        }

        return (points.Count % 2) == 1;
    }

    /// <summary>
    /// The buffer is Width × Height bytes, row-major and offset by the bounds origin; empty bounds
    /// give an empty array. The outline is drawn first, and filling only writes the gaps between
    /// crossings.
    /// </summary>
    public byte[] Rasterize(bool fill)
    {
        var boundsRect = GetBounds();
        var bytes = new byte[boundsRect.Width * boundsRect.Height];
        DrawOutline(bytes);
        if (fill)
        {
            foreach (var row in rows)
            {
                var y = row.Key;
                var previousKey = -1;
                var previousValue = false;
                foreach (var cell in row.Value)
                {
                    var key = cell.Key;
                    if (previousValue)
                    {
                        if ((key - previousKey) > 1)
                        {
                            // A gap is filled only if the pixels on both of its inner ends test
                            // inside. For crossings at columns 4 and 9, columns 5 and 8 are
                            // tested, and 5 through 8 are set to 255.
                            if (IsInside(previousKey + 1, y) && IsInside(key - 1, y))
                            {
                                for (var i = previousKey + 1; i < key; i++)
                                {
                                    var x = i - GetBounds().X;
                                    var yy = y - GetBounds().Y;
                                    SetPixel(bytes, x, yy, 255);
                                }
                            }
                        }
                    }

                    previousKey = key;
                    previousValue = true;
                }
            }
        }

        return bytes;
    }

    /// <summary>
    /// Splits the path into figures: each BezierKnotRecord adds its point array to the current
    /// figure, and a LengthRecord closes the figure when it is non-empty. Other record types are
    /// ignored.
    /// </summary>
    private static List<Point[][]> GetFigures(ByteBlockRecordBase record)
    {
        var figures = new List<Point[][]>();
        var points = new List<Point[]>();
        foreach (VectorPathRecord b in record.Paths)
        {
            var knot = b as BezierKnotRecord;
            if (knot != null)
            {
                points.Add(knot.Points);
            }
            else if ((b is LengthRecord))
            {
                if (points.Count > 0)
                {
                    figures.Add(points.ToArray());
                    points.Clear();
                }
            }
        }

        // The trailing figure is added even when empty; an empty figure yields no segments in
        // BuildSegments.
        figures.Add(points.ToArray());
        return figures;
    }

    /// <summary>
    /// Distance-based share for a sub-pixel position, picked by the sign of the step d. For value
    /// 2.3, a positive d gives 2 - 2.3 + 0.5 = 0.2, a negative d gives 0.8, and zero gives 0.
    /// </summary>
    private static double GetFraction(double value, double d)
    {
        if (d > 0)
        {
            return Math.Round(value) - value + 0.5;
        }

        if (d < 0)
        {
            return value - Math.Round(value) + 0.5;
        }

        return 0;
    }

    /// <summary>
    /// Splits a weight of 1 between the axes: the smaller axis gets half its ratio to the larger,
    /// and the larger axis gets the rest. For dx = 1 and dy = 4, nx = 0.125 and ny = 0.875; equal
    /// magnitudes, zeros included, give 0.5 each.
    /// </summary>
    private static void GetWeights(double dx, double dy, out double nx, out double ny)
    {
        dy = Math.Abs(dy);
        dx = Math.Abs(dx);
        if (dy > dx)
        {
            nx = Math.Abs(dx / dy) / 2;
            ny = 1.0 - nx;
        }
        else if (dy < dx)
        {
            ny = Math.Abs(dy / dx) / 2;
            nx = 1.0 - ny;
        }
        else
        {
            nx = 0.5;
            ny = 0.5;
        }
    }

    /// <summary>
    /// The result holds the Y range in its X and Width slots and the X range in its Y and Height
    /// slots. This matches CollectIntersections, which compares point X with segment Y, and
    /// Intersect, which passes y coefficients first.
    /// </summary>
    private static RectangleF GetSegmentBounds(BezierSegment seg)
    {
        var py = Math.Min(
            seg.StartPoint.Y,
            Math.Min(seg.FirstControlPoint.Y, Math.Min(seg.SecondControlPoint.Y, seg.EndPoint.Y)));
        var height = Math.Max(
            seg.StartPoint.Y,
            Math.Max(seg.FirstControlPoint.Y, Math.Max(seg.SecondControlPoint.Y, seg.EndPoint.Y))) - py;
        var px = Math.Min(
            seg.StartPoint.X,
            Math.Min(seg.FirstControlPoint.X, Math.Min(seg.SecondControlPoint.X, seg.EndPoint.X)));
        var width = Math.Max(
            seg.StartPoint.X,
            Math.Max(seg.FirstControlPoint.X, Math.Max(seg.SecondControlPoint.X, seg.EndPoint.X))) - px;
        return new RectangleF(py, px, height, width);
    }

    /// <summary>
    /// Walks outline points in key order and draws an anti-aliased edge pixel at each point's
    /// rounded position, plus up to two companion pixels toward its neighbour that get the
    /// complementary weight.
    /// </summary>
    private void DrawOutline(byte[] bytes)
    {
        double x2 = 0, y2 = 0;
        var boundsRect = GetBounds();
        var keys = outlinePoints.Keys;
        var cnt = keys.Count;
        for (var i = 0; i < cnt; i++)
        {
            var k1 = keys[i];
            var k2 = i == cnt - 1 ? keys[0] : keys[i + 1]; // close the bezier
            var p1 = outlinePoints[k1];
            var p2 = outlinePoints[k2];
            var x1 = p1.X / scaleX;
            var y1 = p1.Y / scaleY;
            var x2_ = p2.X / scaleX;
            var y2_ = p2.Y / scaleY;
            var sx = Math.Round(x1);
            var sy = Math.Round(y1);
            // When the point and its successor share a column or a row within double.Epsilon, the
            // pixel gets full weight and no neighbour is consulted.
            if (GeometryMath2.AreApproximatelyEqual(x1, x2_, double.Epsilon) || GeometryMath2.AreApproximatelyEqual(y1, y2_, double.Epsilon))
            {
                x2 = sx - boundsRect.X;
                y2 = sy - boundsRect.Y;
                SetPixel(bytes, (int)x2, (int)y2, 255);
                continue;
            }

            PointF cp;
            var weight = GetWeight(p1, i, out cp);
            x2 = sx - boundsRect.X;
            y2 = sy - boundsRect.Y;
            SetPixel(bytes, (int)x2, (int)y2, weight);

            // An empty cp, either from the vertical case in GetWeight or a neighbour at (0, 0),
            // leaves only the single pixel.
            if (cp.IsEmpty)
            {
                continue;
            }

            x1 = Math.Round(cp.X);
            y1 = Math.Round(cp.Y);
            // Companion pixels go one step sideways to the neighbour's rounded column and/or row,
            // each with 255 minus the main weight. Nothing is drawn on an axis where the neighbour
            // rounds to the same value.
            if (!GeometryMath2.AreApproximatelyEqual(x1, sx, double.Epsilon))
            {
                x2 = x1 - boundsRect.X;
                y2 = sy - boundsRect.Y;
                SetPixel(bytes, (int)x2, (int)y2, 255 - weight);
            }

            if (!GeometryMath2.AreApproximatelyEqual(y1, sy, double.Epsilon))
            {
                x2 = sx - boundsRect.X;
                y2 = y1 - boundsRect.Y;
                SetPixel(bytes, (int)x2, (int)y2, 255 - weight);
            }
        }
    }

    /// <summary>
    /// Out-of-range coordinates are ignored, and the weight is rounded and clamped to 0–255. An
    /// already-marked pixel is overwritten by any weight, even a lower one. A blank pixel only
    /// takes weights of 10 or more: weight 7 leaves a 0 pixel blank but turns a 200 pixel into 7.
    /// </summary>
    private void SetPixel(byte[] bytes, int x, int y, double weight)
    {
        var boundsRect = GetBounds();
        if (x < 0 || y < 0 || x >= boundsRect.Width || y >= boundsRect.Height)
        {
            return;
        }

        weight = Math.Round(weight);
        weight = weight < 0 ? 0 : weight;
        weight = weight > 255 ? 255 : weight;
        var index = y * boundsRect.Width + x;
        if (bytes[index] != 0)
        {
            bytes[index] = (byte)weight;
        }
        else if (weight >= 10)
        {
            bytes[index] = (byte)weight;
        }
    }

    private void Initialize()
    {
        var figures = GetFigures(path);
        RectangleF boundsRect;
        BuildSegments(figures, out boundsRect);
        BuildPoints(boundsRect);
    }

    /// <summary>
    /// Builds one segment per knot, running from the previous knot's point 1 through its point 2
    /// and the current knot's point 0 to the current point 1. It also caches cubic coefficients for
    /// each axis and each segment's bounds, and returns the union of all bounds converted to
    /// pixels.
    /// </summary>
    private void BuildSegments(List<Point[][]> figures, out RectangleF boundsRect)
    {
        segmentBounds = new Dictionary<BezierSegment, RectangleF>();
        var list = new List<BezierSegment>();
        var list2 = new List<double[]>();
        var list3 = new List<double[]>();
        boundsRect = new RectangleF(float.MaxValue, float.MaxValue, float.MinValue, float.MinValue);
        foreach (var collection in figures)
        {
            for (var j = 0; j < collection.Length; j++)
            {
                // The first knot takes the figure's last knot as its predecessor, which closes the
                // figure; a single-knot figure makes one segment from the knot back to itself.
                var point = j == 0 ? collection[collection.Length - 1] : collection[j - 1];
                var array = collection[j];
                var bezierSegment = new BezierSegment(
                    new Point(point[1].X, point[1].Y),
                    new Point(point[2].X, point[2].Y),
                    new Point(array[0].X, array[0].Y),
                    new Point(array[1].X, array[1].Y));
                list.Add(bezierSegment);
                list2.Add(GeometryMath2.BezierCoefficients(
                    bezierSegment.StartPoint.X,
                    bezierSegment.FirstControlPoint.X,
                    bezierSegment.SecondControlPoint.X,
                    bezierSegment.EndPoint.X));
                list3.Add(GeometryMath2.BezierCoefficients(
                    bezierSegment.StartPoint.Y,
                    bezierSegment.FirstControlPoint.Y,
                    bezierSegment.SecondControlPoint.Y,
                    bezierSegment.EndPoint.Y));
                segmentBounds[bezierSegment] = GetSegmentBounds(bezierSegment);
                boundsRect = RectangleF.Union(boundsRect, segmentBounds[bezierSegment]);
            }
        }

        segments = list.ToArray();
        xCoefficients = list2.ToArray();
        yCoefficients = list3.ToArray();
        // With no segments, the pixel bounds are empty, so the scans in CollectIntersections cover
        // no rows or columns.
        if (list.Count == 0)
        {
            boundsRect = RectangleF.Empty;
        }
        else
        {
            boundsRect = new RectangleF(
                (float)Math.Round(boundsRect.X / scaleX),
                (float)Math.Round(boundsRect.Y / scaleY),
                (float)Math.Round(boundsRect.Width / scaleX),
                (float)Math.Round(boundsRect.Height / scaleY));
        }
    }

    /// <summary>
    /// Merges every scan crossing into outlinePoints, keeping the first point for each key. It also
    /// records the rounded pixel of each new point in rows and grows the pixel bounds to cover it.
    /// </summary>
    private void BuildPoints(RectangleF boundsRect)
    {
        var dictionary = CollectIntersections(boundsRect);
        outlinePoints.Clear();
        rows.Clear();
        var lastX = int.MaxValue;
        var lastY = int.MaxValue;
        var num = int.MinValue;
        var num2 = int.MinValue;
        var previousX = -1;
        var previousY = -1;
        foreach (var current in dictionary)
        {
            foreach (var current2 in current.Value)
            {
                if (!outlinePoints.ContainsKey(current2.Key))
                {
                    outlinePoints.Add(current2.Key, current2.Value);
                    var num3 = (int)(Math.Round(current2.Value.X / scaleX));
                    var num4 = (int)(Math.Round(current2.Value.Y / scaleY));
                    // A crossing that rounds to the pixel just recorded is skipped, so a run of
                    // hits inside one pixel adds a single cell; a pixel reached again later gets
                    // the later key in rows.
                    if (num3 != previousX || num4 != previousY)
                    {
                        if (num3 < lastX)
                        {
                            lastX = num3;
                        }

                        if (num4 < lastY)
                        {
                            lastY = num4;
                        }

                        if (num3 > num)
                        {
                            num = num3;
                        }

                        if (num4 > num2)
                        {
                            num2 = num4;
                        }

                        SortedList<int, double> sortedList;
                        if (!rows.TryGetValue(num4, out sortedList))
                        {
                            rows[num4] = (sortedList = new SortedList<int, double>());
                        }

                        sortedList[num3] = current2.Key;
                        previousX = num3;
                        previousY = num4;
                    }
                }
            }
        }

        if (rows.Count == 0)
        {
            SetBounds(new Rectangle(0, 0, 0, 0));
            return;
        }

        // Extremes are inclusive, so columns 3 through 7 give X = 3 and Width = 5.
        SetBounds(new Rectangle(lastX, lastY, num - lastX + 1, num2 - lastY + 1));
    }

    /// <summary>
    /// Casts one scan across each integer row and then each integer column of the pixel bounds, and
    /// groups the hits by segment index, the integer part of each key. It then adds exact segment
    /// endpoints where the first or last hit of a segment matches them.
    /// </summary>
    private Dictionary<int, SortedList<double, PointF>> CollectIntersections(RectangleF boundsRect)
    {
        var dictionary = new Dictionary<int, SortedList<double, PointF>>();
        // Width and Height here hold the far coordinates of the scans, X + Width + 1 and Y +
        // Height + 1, not sizes; the scans start half a pixel before the near edge.
        var extendedRectangle = new RectangleF(boundsRect.X - 0.5f, boundsRect.Y - 0.5f, boundsRect.X + boundsRect.Width + 1f, boundsRect.Y + boundsRect.Height + 1f);
        for (var i = (int)boundsRect.Y; i < boundsRect.Y + boundsRect.Height; i++)
        {
            var points = Intersect(extendedRectangle.X, i, extendedRectangle.Width, i);
            foreach (var current in points)
            {
                var j = (int)current.Key;
                SortedList<double, PointF> sortedList;
                if (!dictionary.TryGetValue(j, out sortedList))
                {
                    dictionary[j] = (sortedList = new SortedList<double, PointF>());
                }

                sortedList[current.Key] = current.Value;
            }
        }

        for (var j = (int)boundsRect.X; j < boundsRect.X + boundsRect.Width; j++)
        {
            var points2 = Intersect(j, extendedRectangle.Y, j, extendedRectangle.Height);
            foreach (var current2 in points2)
            {
                var key = (int)current2.Key;
                SortedList<double, PointF> sortedList2;
                if (!dictionary.TryGetValue(key, out sortedList2))
                {
                    dictionary[key] = (sortedList2 = new SortedList<double, PointF>());
                }

                sortedList2[current2.Key] = current2.Value;
            }
        }

        // a = 0.999999999999999, so segment 3's end is keyed 3.999999999999999, which sorts after
        // all of segment 3's hits and before segment 4's.
        var a = 1.0 - Math.Pow(0.1, 15.0);
        for (var i = 0; i < segments.Length; i++)
        {
            SortedList<double, PointF> sortedList3;
            if (!dictionary.TryGetValue(i, out sortedList3))
            {
                continue;
            }

            var pointF = sortedList3[sortedList3.Keys[0]];
            var pointF2 = sortedList3[sortedList3.Keys[sortedList3.Count - 1]];
            // When the first hit matches the segment's start in either coordinate (axes swapped as
            // in GetSegmentBounds), the start point itself is stored under key i.
            if (GeometryMath2.AreApproximatelyEqual(pointF.X, segments[i].StartPoint.Y, double.Epsilon) ||
                GeometryMath2.AreApproximatelyEqual(pointF.Y, segments[i].StartPoint.X, double.Epsilon))
            {
                sortedList3[i] = new PointF(segments[i].StartPoint.Y, segments[i].StartPoint.X);
            }

            if (!GeometryMath2.AreApproximatelyEqual(pointF2.X, segments[i].EndPoint.Y, double.Epsilon) &&
                !GeometryMath2.AreApproximatelyEqual(pointF2.Y, segments[i].EndPoint.X, double.Epsilon))
            {
                continue;
            }

            // The end point is stored only when the last hit matches it in either coordinate.
            sortedList3[i + a] = new PointF(segments[i].EndPoint.Y, segments[i].EndPoint.X);
        }

        return dictionary;
    }

    /// <summary>
    /// Takes pixel coordinates, scales them to path units, and returns every crossing of that path
    /// with the outline. Each key is the segment index plus the value the solver reports, and a
    /// later equal key replaces an earlier one.
    /// </summary>
    private Dictionary<double, PointF> Intersect(double dX1, double dY1, double dX2, double dY2)
    {
        dX1 *= scaleX;
        dY1 *= scaleY;
        dX2 *= scaleX;
        dY2 *= scaleY;
        var dictionary = new Dictionary<double, PointF>();
        for (var i = 0; i < segments.Length; i++)
        {
            var rectangleF = segmentBounds[segments[i]];
            // A segment is solved only when either end lies in its bounding box or the path
            // between them meets that box.
            if (!rectangleF.Contains((float)dX1, (float)dY1) &&
                !rectangleF.Contains((float)dX2, (float)dY2) &&
                !GeometryMath2.LineIntersectsRectangle(rectangleF, dX1, dY1, dX2, dY2))
            {
                continue;
            }

            var arr = xCoefficients[i];
            foreach (var current in GeometryMath2.SolveBezierIntersections(yCoefficients[i], arr, dX1, dY1, dX2, dY2))
            {
                dictionary[current.Key + i] = current.Value;
            }
        }

        return dictionary;
    }

    /// <summary>
    /// Blends the two sub-pixel shares with the axis split from GetWeights. For dx = 1 and dy = 4
    /// (0.125 and 0.875) with shares 0.2 and 0.6, it gives 255 × 0.025 + 255 × 0.525 = 140.25,
    /// truncated to 140.
    /// </summary>
    private byte GetWeight(PointF p, int i, out PointF cp)
    {
        var x0 = p.X / scaleX;
        var y0 = p.Y / scaleY;
        cp = GetNeighbour(i, p, out var isVertical);
        var dx = cp.X - x0;
        var dy = cp.Y - y0;
        GetWeights(dx, dy, out var x, out var y);
        double px, py;
        if (isVertical)
        {
            px = Math.Abs(dx);
            py = Math.Abs(dy);
            // In the vertical case, the shares are the absolute steps themselves, and cp is
            // cleared so DrawOutline draws no companion pixels.
            cp = PointF.Empty;
        }
        else
        {
            px = GetFraction(x0, dx);
            py = GetFraction(y0, dy);
        }

        var ex = px * x;
        var ey = py * y;
        return (byte)(int)(255 * ex + 255 * ey);
    }

    /// <summary>
    /// Finds the point after pt in pixel units. The last point uses the previous point reflected
    /// through pt: pt (10, 10) with previous (8, 9) gives (12, 11).
    /// </summary>
    private PointF GetNeighbour(int i, PointF pt, out bool isVertical)
    {
        PointF pointF;
        if (i == outlinePoints.Count - 1)
        {
            pointF = outlinePoints.Values[i - 1];
            pointF = new PointF(
                pt.X + (pt.X - pointF.X),
                pt.Y + (pt.Y - pointF.Y));
        }
        else
        {
            pointF = outlinePoints.Values[i + 1];
        }

        var x2 = pointF.X / scaleX;
        var y2 = pointF.Y / scaleY;
        var x3 = pt.X / scaleX;
        var y3 = pt.Y / scaleY;
        var empty = PointF.Empty;
        // Two probes come from GeometryMath2.OffsetPointAlongAngle, with the last argument +1 and
        // then -1; the first probe that IsInside accepts becomes the result, already in pixels.
        var pt2 = GeometryMath2.OffsetPointAlongAngle(x2, y2, x3, y3, 1.0, 1.0);
        var flag = IsInside(pt2.X, pt2.Y);
        if (flag)
        {
            pointF = pt2;
        }

        if (!flag)
        {
            empty = GeometryMath2.OffsetPointAlongAngle(x2, y2, x3, y3, 1.0, -1.0);
            flag = IsInside(empty.X, empty.Y);
            if (flag)
            {
                pointF = empty;
            }
        }

        isVertical = false;
        // With neither probe inside, a scan between the probes decides. A single hit is used as
        // is, two hits pick the one farthest from pt by summed axis distance, and otherwise pt
        // replaces a neighbour that is over 1.001 pixels away on either axis.
        if (!flag)
        {
            var dictionary = Intersect(pt2.X, pt2.Y, empty.X, empty.Y);
            if (dictionary.Count == 1)
            {
                using var enumerator = dictionary.GetEnumerator();
                enumerator.MoveNext();
                pointF = enumerator.Current.Value;
            }
            else if (dictionary.Count == 2)
            {
                var num = 0.0;
                {
                    foreach (var current in dictionary)
                    {
                        var num2 = Math.Abs(current.Value.X - pt.X) + Math.Abs(current.Value.Y - pt.Y);
                        if (num2 > num)
                        {
                            num = num2;
                            pointF = current.Value;
                        }
                    }
                }

                // Only the two-hit case is flagged, which makes GetWeight use raw step sizes.
                isVertical = true;
            }
            else if (Math.Abs(x3 - x2) > 1.001 || Math.Abs(y3 - y2) > 1.001)
            {
                pointF = pt;
            }

            // The fallback results are path units, so they are scaled to pixels here to match the
            // probe branch.
            pointF = new PointF((float)(pointF.X / scaleX), (float)(pointF.Y / scaleY));
        }

        return pointF;
    }
}
