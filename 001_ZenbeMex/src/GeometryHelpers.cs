/*
 * Geometry helpers for points, rectangles and axis-aligned Segment3 lines, all in float
 * coordinates. Point pair tests and bounds use small FloatComparer tolerances, and the overlap
 * tests compare intersection areas or extents against fixed ratios. GroupByRectangle sorts items
 * and then applies the per-axis overlap tests to gather them into runs. MergeSegments uses
 * BlendColors to combine two segments, weighted by length and thickness.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;

/// <summary>
/// Utility methods.
/// </summary>
internal static class GeometryHelpers
{
    /// <summary>
    /// True when the Y values agree within 0.01 but the X values do not. For example, (0,5) and
    /// (3,5.005) qualify, while two nearly identical points do not.
    /// </summary>
    public static bool IsHorizontalPair(PointF first, PointF second)
    {
        return AreClose(first.Y, second.Y) && !AreClose(first.X, second.X);
    }

    public static bool IsVerticalPair(PointF first, PointF second)
    {
        return AreClose(first.X, second.X) && !AreClose(first.Y, second.Y);
    }

    public static bool AreClose(float first, float second)
    {
        return AreCloseWithin(first, second, 0.01f);
    }

    public static bool AreCloseWithin(float first, float second, float tolerance)
    {
        return FloatComparer.IsWithin(first, second, tolerance);
    }

    /// <summary>
    /// On equal Y this returns second, while HigherPoint returns first. On equal X, LeftPoint
    /// returns first and RightPoint returns second.
    /// </summary>
    public static PointF LowerPoint(PointF first, PointF second)
    {
        return first.Y < second.Y ? first : second;
    }

    public static PointF HigherPoint(PointF first, PointF second)
    {
        return second.Y > first.Y ? second : first;
    }

    public static PointF LeftPoint(PointF first, PointF second)
    {
        return second.X < first.X ? second : first;
    }

    public static PointF RightPoint(PointF first, PointF second)
    {
        return first.X > second.X ? first : second;
    }

    /// <summary>
    /// Bounds of an axis-aligned polyline. The result is RectangleF.Empty for fewer than two
    /// points, for any step that moves both X and Y by more than 0.001, or for zero width or
    /// height. Example: (0,0),(10,0) with padding 2 gives left -1, top -1, width 12, height 2; with
    /// padding 0, as GetBounds uses, the height is zero, so the result is empty.
    /// </summary>
    public static RectangleF GetBoundsWithPadding(PointF[] points, float padding)
    {
        if (points.Length < 2)
        {
            return RectangleF.Empty;
        }

        var minX = points[0].X;
        var minY = points[0].Y;
        float halfPadding;
        float maxX = minX;
        float maxY = minY;
        for (var index = 1; index < points.Length; ++index)
        {
            if (!FloatComparer.IsWithin(points[index].X, points[index - 1].X, 0.001f) && !FloatComparer.IsWithin(points[index].Y, points[index - 1].Y, 0.001f))
            {
                return RectangleF.Empty;
            }

            if (minX > points[index].X)
            {
                minX = points[index].X;
            }

            if (minY > points[index].Y)
            {
                minY = points[index].Y;
            }

            if (maxX < points[index].X)
            {
                maxX = points[index].X;
            }

            if (maxY < points[index].Y)
            {
                maxY = points[index].Y;
            }
        }

        halfPadding = padding / 2f;
        var bounds = RectangleF.FromLTRB(minX - halfPadding, minY - halfPadding, maxX + halfPadding, maxY + halfPadding);
        if (FloatComparer.IsWithin(0.0, bounds.Width, 0.001f) || FloatComparer.IsWithin(0.0, bounds.Height, 0.001f))
        {
            return RectangleF.Empty;
        }

        return bounds;
    }

    public static RectangleF GetBounds(PointF[] points)
    {
        return GetBoundsWithPadding(points, 0f);
    }

    public static float GetArea(RectangleF rect)
    {
        return rect.Width * rect.Height;
    }

    /// <summary>
    /// Endpoints on the same side of the segment's fixed position, or both exactly on it, give
    /// false. Otherwise the crossing coordinate is interpolated and must lie within the segment's
    /// start and end, inclusive.
    /// </summary>
    public static bool CrossesSegment(PointF start, PointF end, Segment3 segment)
    {
        if (segment.GetOrientation() == AxisKind3.Vertical)
        {
            if (Math.Sign(start.X - segment.GetPosition()) == Math.Sign(end.X - segment.GetPosition()))
            {
                return false;
            }

            // The line's Y where X equals the segment position. Example: start (0,0), end (10,10)
            // and position 5 give (0 - 0 + 50) / 10 = 5, so a segment spanning 0 to 10 is crossed.
            float y = (end.X * start.Y - start.X * end.Y - segment.GetPosition() * (start.Y - end.Y)) / (end.X - start.X);
            if (y < segment.GetStart() || y > segment.GetEnd())
            {
                return false;
            }
        }
        else if (segment.GetOrientation() == AxisKind3.Horizontal)
        {
            if (Math.Sign(start.Y - segment.GetPosition()) == Math.Sign(end.Y - segment.GetPosition()))
            {
                return false;
            }

            // The same interpolation with the axes swapped. The sign test above guarantees that
            // start.Y and end.Y differ, so the divisor is non-zero.
            float x = (end.X * start.Y - start.X * end.Y - segment.GetPosition() * (end.X - start.X)) / (start.Y - end.Y);
            if (x < segment.GetStart() || x > segment.GetEnd())
            {
                return false;
            }
        }

        return true;
    }

    public static bool CrossesAnySegment(PointF start, PointF end, ItemList<Segment3> segments)
    {
        var list = segments;
        for (var index = 0; index < list.GetCount(); ++index)
        {
            var segment = list[index];
            if (CrossesSegment(start, end, segment))
            {
                return true;
            }
        }

        return false;
    }

    public static bool Overlaps(RectangleF first, RectangleF second, bool checkBoth)
    {
        return OverlapsWithOptions(first, second, Opacity.GetStrong(), checkBoth);
    }

    /// <summary>
    /// The intersection is measured as a share of second's area, and also of first's area when
    /// checkBoth is set; either share reaching the threshold counts as overlap.
    /// </summary>
    public static bool OverlapsWithOptions(RectangleF first, RectangleF second, Opacity threshold, bool checkBoth)
    {
        var intersection = RectangleF.Intersect(first, second);
        return MeetsAreaRatio(intersection, second, threshold) || checkBoth && MeetsAreaRatio(intersection, first, threshold);
    }

    public static bool OverlapsVertically(RectangleF first, RectangleF second)
    {
        return OverlapsAlongAxis(first, second, false);
    }

    public static bool OverlapsHorizontally(RectangleF first, RectangleF second)
    {
        return OverlapsAlongAxis(first, second, true);
    }

    /// <summary>
    /// True when the intersection exceeds 20 percent of the smaller area. Two 10 by 10 squares
    /// offset by 8 share 20, which is not above 20, so the result is false; offset by 7 they share
    /// 30, so it is true.
    /// </summary>
    public static bool SignificantlyOverlaps(RectangleF first, RectangleF second)
    {
        var intersection = RectangleF.Intersect(first, second);
        if (intersection == RectangleF.Empty)
        {
            return false;
        }

        var firstArea = first.Height * first.Width;
        var secondArea = second.Height * second.Width;
        var smallerArea = Math.Min(firstArea, secondArea);
        return intersection.Height * intersection.Width > smallerArea * 0.2f;
    }

    /// <summary>
    /// Items are sorted with comparison and swept in order. Each group starts at an item with
    /// non-empty bounds and grows while the next non-empty item's padded bounds overlap the group's
    /// padded union along the chosen axis. A group ends at the first item that does not overlap, so
    /// the result depends on the sort order, and items with empty bounds never join any group.
    /// Groups are keyed by the unpadded union, so two groups with equal unions make Dictionary.Add
    /// throw.
    /// </summary>
    public static IReadOnlyDictionary<RectangleF, List<T>> GroupByRectangle<T>(IEnumerable<T> items, bool vertical, Func<T, RectangleF> getBounds, Comparison<T> comparison, float padding)
    {
        var groups = new Dictionary<RectangleF, List<T>>();
        if (items == null)
        {
            return groups;
        }

        var sorted = items.ToList();
        if (sorted.Count == 0)
        {
            return groups;
        }

        sorted.Sort(comparison);
        var j = 0;
        Func<RectangleF, RectangleF, bool> overlaps;
        // When vertical is true, Y extents are compared; otherwise X extents are compared.
        if (vertical)
        {
            overlaps = OverlapsVertically;
        }
        else
        {
            overlaps = OverlapsHorizontally;
        }

        while (j < sorted.Count)
        {
            var bounds = getBounds(sorted[j]);
            if (bounds.IsEmpty)
            {
                j++;
                continue;
            }

            var group = new List<T>();
            var paddedBounds = new RectangleF(bounds.X - padding, bounds.Y - padding, bounds.Width + 2f * padding, bounds.Height + 2f * padding);
            group.Add(sorted[j]);
            int k;
            for (k = j + 1; k < sorted.Count; ++k)
            {
                if (getBounds(sorted[k]).IsEmpty)
                {
                    continue;
                }

                var itemBounds = getBounds(sorted[k]);
                var paddedItem = new RectangleF(itemBounds.X - padding, itemBounds.Y - padding, itemBounds.Width + 2f * padding, itemBounds.Height + 2f * padding);
                if (!overlaps(paddedBounds, paddedItem))
                {
                    break;
                }

                paddedBounds = RectangleF.Union(paddedBounds, paddedItem);
                bounds = RectangleF.Union(bounds, itemBounds);
                group.Add(sorted[k]);
            }

            j = k;
            groups.Add(bounds, group);
        }

        return groups;
    }

    /// <summary>
    /// Collects the points of each PathShape3 segment in order, dropping any point equal to the one
    /// just kept. The comparison restarts for each shape, so a repeat across two shapes is kept,
    /// and other segment types add no points.
    /// </summary>
    public static List<PointF> CollectDistinctPoints(PathFigure figure)
    {
        var points = new List<PointF>();
        for (var index1 = 0; index1 < figure.GetSegmentCount(); ++index1)
        {
            var shape = figure.GetSegments()[index1] as PathShape3;
            if (shape == null)
            {
                continue;
            }

            PointF? previous = null;
            for (var index2 = 0; index2 < shape.GetPoints().GetCount(); ++index2)
            {
                var point = shape.GetPoints()[index2];
                PointF? last;
                if (previous.HasValue)
                {
                    last = previous;
                    var current = point;
                    if (last.HasValue ? last.GetValueOrDefault() != current : true)
                    {
                        previous = point;
                        points.Add(previous.Value);
                    }
                }
                else
                {
                    previous = point;
                    points.Add(previous.Value);
                }
            }
        }

        return points;
    }

    public static RectangleF GetPathBounds(PathFigure figure)
    {
        // A figure with no points gives an all-zero rectangle instead of one built from the
        // MaxValue and MinValue sentinels.
        var points = CollectDistinctPoints(figure);
        if (points.Count == 0)
        {
            return new RectangleF();
        }

        var minX = float.MaxValue;
        var minY = float.MaxValue;
        var maxX = float.MinValue;
        float maxY = float.MinValue;
        foreach (var point in points)
        {
            if (point.X < minX)
            {
                minX = point.X;
            }

            if (point.Y < minY)
            {
                minY = point.Y;
            }

            if (point.X > maxX)
            {
                maxX = point.X;
            }

            if (point.Y > maxY)
            {
                maxY = point.Y;
            }
        }

        return new RectangleF(minX, minY, maxX - minX, maxY - minY);
    }

    public static bool AreEdgesClose(RectangleF first, RectangleF second, double tolerance)
    {
        return Math.Abs(first.Left - second.Left) < tolerance && Math.Abs(first.Right - second.Right) < tolerance && Math.Abs(first.Top - second.Top) < tolerance && Math.Abs(first.Bottom - second.Bottom) < tolerance;
    }

    /// <summary>
    /// Averages each channel by weight, and Convert.ToInt32 rounds the result. The color is opaque
    /// because Color.FromArgb with three components sets alpha to 255. Example: red weighted 1 with
    /// blue weighted 3 gives red 63.75 -&gt; 64 and blue 191.25 -&gt; 191. The two weights must not
    /// sum to zero.
    /// </summary>
    public static Color BlendColors(Color first, double firstWeight, Color second, double secondWeight)
    {
        int red = Convert.ToInt32((first.R * firstWeight + second.R * secondWeight) / (firstWeight + secondWeight));
        int green = Convert.ToInt32((first.G * firstWeight + second.G * secondWeight) / (firstWeight + secondWeight));
        int blue = Convert.ToInt32((first.B * firstWeight + second.B * secondWeight) / (firstWeight + secondWeight));
        return Color.FromArgb(red, green, blue);
    }

    /// <summary>
    /// Position and thickness are averaged weighted by segment length, and the merged span covers
    /// both segments. Orientation comes from first only. Example: position 10 with length 2 and
    /// position 20 with length 6 give (20 + 120) / 8 = 17.5.
    /// </summary>
    public static Segment3 MergeSegments(Segment3 first, Segment3 second)
    {
        float firstLength = first.GetEnd() - first.GetStart();
        float secondLength = second.GetEnd() - second.GetStart();
        float position = (first.GetPosition() * firstLength + second.GetPosition() * secondLength) / (firstLength + secondLength);
        // The colors are blended weighted by length times thickness. When those weights add up to
        // zero or less, the blend is skipped and first's color is kept.
        Color color = firstLength * first.GetThickness() + secondLength * second.GetThickness() > 0.0 ? BlendColors(first.GetColor(), firstLength * first.GetThickness(), second.GetColor(), secondLength * second.GetThickness()) : first.GetColor();
        float thickness = (first.GetThickness() * firstLength + second.GetThickness() * secondLength) / (firstLength + secondLength);
        float start = Math.Min(first.GetStart(), second.GetStart());
        float end = Math.Max(first.GetEnd(), second.GetEnd());
        return Segment3.Create(position, start, end, thickness, first.GetOrientation(), color, first, second);
    }

    private static bool MeetsAreaRatio(RectangleF part, RectangleF whole, Opacity threshold)
    {
        float ratio = GetArea(part) / GetArea(whole);
        // A non-zero encoded value rounds the ratio to that many decimals before the comparison,
        // so a ratio just below the threshold can round up to meet it. An empty intersection never
        // counts, whatever the ratio.
        ratio = threshold.GetEncodedValue() == 0
            ? ratio
            : (float)Math.Round(ratio, (int)threshold.GetEncodedValue());
        return part != RectangleF.Empty && ratio >= threshold.GetValue();
    }

    /// <summary>
    /// Compares extents on one axis only. Both rectangles are shifted to X 0 so their horizontal
    /// positions no longer matter, and swapAxes transposes them first so that X extents are
    /// compared instead. The overlap must exceed 5 percent of the smaller height; for example,
    /// heights 10 and 20 need more than 0.5 in common.
    /// </summary>
    private static bool OverlapsAlongAxis(RectangleF first, RectangleF second, bool swapAxes)
    {
        if (swapAxes)
        {
            var swappedFirst = new RectangleF(first.Y, first.X, first.Height, first.Width);
            var swappedSecond = new RectangleF(second.Y, second.X, second.Height, second.Width);
            first = swappedFirst;
            second = swappedSecond;
        }

        var location = first.Location;
        first.Offset(-location.X, 0f);
        location = second.Location;
        second.Offset(-location.X, 0f);
        var intersection = RectangleF.Intersect(first, second);
        if (intersection == RectangleF.Empty)
        {
            return false;
        }

        var smallerHeight = Math.Min(first.Height, second.Height);
        return intersection.Height > smallerHeight * 0.05f;
    }
}
