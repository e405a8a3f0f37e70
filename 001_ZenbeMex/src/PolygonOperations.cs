/*
 * Polygon geometry on System.Drawing integer points. Intersection and offsetting turn each polygon
 * into a path of long vertices, run a Clipper or an Offsetter, and convert the results back to int
 * points. ExpandByMargins grows a shape by four independent margins. For three or more points it
 * shifts the edges facing each side; for shorter outlines it builds corner points per vertex,
 * using GetAngle and IsTurnAcross to decide which sides each vertex faces. All members are static,
 * and no state is kept between calls.
 */
using System.Drawing;

internal sealed class PolygonOperations
{
    public PolygonOperations()
    {
    }

    public static Polygon[] Intersect(Polygon first, Polygon second)
    {
        PathList subject = ToPath(first);
        PathList clip = ToPath(second);
        PolygonList solution = new PolygonList();
        Clipper clipper = new Clipper();
        clipper.AddPath(subject, ClipType.Subject, true);
        clipper.AddPath(clip, ClipType.Clip, true);
        // Unlike IntersectStrict, the result of Execute is not checked here; an empty solution
        // gives null rather than an empty array, which Intersects relies on.
        clipper.Execute(ClipOperation.Intersection, solution, FillRule.EvenOdd);
        if (solution.Count() > 0)
        {
            return ToPolygons(solution);
        }
        return null;
    }

    /// <summary>
    /// Runs the Intersection operation with even-odd filling. Throws if Execute reports failure,
    /// and returns null when nothing remains.
    /// </summary>
    public static Polygon[] IntersectStrict(Polygon first, Polygon second)
    {
        PathList subject = ToPath(first);
        PathList clip = ToPath(second);
        PolygonList solution = new PolygonList();
        Clipper clipper = new Clipper();
        clipper.AddPath(subject, ClipType.Subject, true);
        clipper.AddPath(clip, ClipType.Clip, true);
        if (!clipper.Execute(ClipOperation.Intersection, solution, FillRule.EvenOdd))
        {
            throw new System.InvalidOperationException(StringTable.GetString(1246952291));
        }
        if (solution.Count() > 0)
        {
            return ToPolygons(solution);
        }
        return null;
    }

    public static Polygon Offset(Polygon polygon, double delta)
    {
        PolygonList paths = new PolygonList();
        paths.Add(ToPath(polygon));
        Offsetter offsetter = new Offsetter();
        offsetter.Execute(paths, delta);
        // The Offsetter works in place on paths; if nothing survives, an empty polygon is returned
        // instead of null, and otherwise only the first resulting path is kept.
        if (paths.Count() == 0)
        {
            return new Polygon(new Point[0]);
        }
        return ToPolygon(paths[0]);
    }

    internal static Polygon ExpandByMargins(Polygon polygon, int left, int top, int right, int bottom)
    {
        // Three or more points enclose an area whose edges can be shifted; a single point or a
        // segment is expanded by corner points instead.
        if (polygon.GetPointCount() >= 3)
        {
            return ExpandPolygon(polygon, left, top, right, bottom);
        }
        return ExpandOutline(polygon, left, top, right, bottom);
    }

    private static Polygon ExpandPolygon(Polygon polygon, int left, int top, int right, int bottom)
    {
        // Each positive margin gets its own ShiftEdges pass and zero or negative margins are
        // skipped; for example, left 5 moves edges facing 'l' by -5 on X.
        Polygon result = polygon.Translate(0, 0);
        if (left > 0)
        {
            result = ShiftEdges(result, -left, true);
        }
        if (right > 0)
        {
            result = ShiftEdges(result, right, true);
        }
        if (top > 0)
        {
            result = ShiftEdges(result, -top, false);
        }
        if (bottom > 0)
        {
            result = ShiftEdges(result, bottom, false);
        }
        return result;
    }

    private static Polygon ShiftEdges(Polygon polygon, int distance, bool horizontal)
    {
        if (distance == 0)
        {
            return polygon;
        }
        // Axis and sign choose the side: horizontal negative is 'l' and positive is 'r', vertical
        // negative is 't' and positive is 'b'.
        char side = horizontal ? distance >= 0 ? 'r' : 'l' : distance >= 0 ? 'b' : 't';
        Point[] points = polygon.GetPoints();
        PointList result = new PointList();
        for (int i = 0; i < points.Length; i++)
        {
            Point start = points[i];
            // Edges wrap, so the last point connects back to the first.
            Point end = points[(i + 1) % points.Length];
            // An edge that does not face the side is kept as both endpoints, so every edge
            // contributes two points and shared vertices appear twice.
            if (!IsEdgeFacing(start, end, side))
            {
                result.Add(new Point(start.X, start.Y));
                result.Add(new Point(end.X, end.Y));
                continue;
            }
            // A facing edge moves by distance along X for horizontal shifts and along Y otherwise.
            if (horizontal)
            {
                if (start.Y != end.Y)
                {
                    result.Add(new Point(start.X + distance, start.Y));
                    result.Add(new Point(end.X + distance, end.Y));
                }
            }
            else if (start.X != end.X)
            {
                result.Add(new Point(start.X, start.Y + distance));
                result.Add(new Point(end.X, end.Y + distance));
            }
        }
        return new Polygon(result);
    }

    private static bool IsEdgeFacing(Point start, Point end, char side)
    {
        // Facing is judged only by edge direction: 'r' edges run toward larger Y, 'l' toward
        // smaller Y, 't' toward larger X and 'b' toward smaller X; which of these points outward
        // depends on the polygon's winding.
        switch (side)
        {
            case 'r': return end.Y > start.Y;
            case 'l': return end.Y < start.Y;
            case 't': return end.X > start.X;
            case 'b': return end.X < start.X;
            default: throw new System.ArgumentOutOfRangeException(StringTable.GetString(1246952260));
        }
    }

    private static Polygon ExpandOutline(Polygon polygon, int left, int top, int right, int bottom)
    {
        polygon.GetPointCount();
        PointList result;
        bool hasBottom;
        double angle;
        int count;
        int i;
        bool hasRight;
        Point[] points = polygon.GetPoints();
        // An outline with no points is returned unchanged.
        if (points.Length == 0)
        {
            return polygon;
        }
        result = new PointList();
        // Each step i emits points for the following vertex points[i+1] (wrapping), so the output
        // starts at the second input point.
        for (count = points.Length, i = 0; i < count; i++)
        {
            bool hasTop;
            bool hasLeft;
            double nextAngle;
            Point current;
            Point previous = points[i];
            current = points[(i + 1) % count];
            hasLeft = true;
            hasTop = true;
            hasRight = true;
            hasBottom = true;
            angle = 0d;
            // A single point keeps all four flags and angle 0, producing four points in the order
            // X+right, Y+bottom, X-left, Y-top.
            if (count > 1)
            {
                // angle is the direction from current back to previous, in the degree scheme of
                // GetAngle.
                angle = GetAngle((double)(previous.X - current.X), (double)(previous.Y - current.Y));
                // A vertical segment keeps only top or bottom and a horizontal one only left or
                // right; for example, current with the smaller Y gets top. A diagonal segment
                // keeps all four flags.
                if (count == 2)
                {
                    if (previous.X == current.X)
                    {
                        hasTop = current.Y < previous.Y;
                        hasBottom = !hasTop;
                    }
                    else if (previous.Y == current.Y)
                    {
                        hasLeft = current.X < previous.X;
                        hasRight = !hasLeft;
                    }
                }
                else
                {
                    Point next = points[(i + 2) % count];
                    // nextAngle is the direction from current to the next vertex; each flag is set
                    // when the turn from angle to nextAngle crosses that side's direction (180 for
                    // left, 90 top, 0 right, 270 bottom).
                    nextAngle = count > 2 ? GetAngle((double)(next.X - current.X), (double)(next.Y - current.Y)) : GetAngle((double)
                    (current.X - previous.X), (double)(current.Y - previous.Y));
                    hasLeft = IsTurnAcross(angle, nextAngle, 180d);
                    hasTop = IsTurnAcross(angle, nextAngle, 90d);
                    hasRight = IsTurnAcross(angle, nextAngle, 0d);
                    hasBottom = IsTurnAcross(angle, nextAngle, 270d);
                }
            }
            if (hasLeft)
            {
                if (hasTop)
                {
                    if (hasRight)
                    {
                        if (hasBottom)
                        {
                            // With all four sides set, the four points are rotated by the quadrant
                            // of angle; for example, an angle of 100 starts with the top point.
                            if (angle < 90d)
                            {
                                result.Add(new Point(current.X + right, current.Y));
                                result.Add(new Point(current.X, current.Y + bottom));
                                result.Add(new Point(current.X - left, current.Y));
                                result.Add(new Point(current.X, current.Y - top));
                            }
                            else if (angle < 180d)
                            {
                                result.Add(new Point(current.X, current.Y - top));
                                result.Add(new Point(current.X + right, current.Y));
                                result.Add(new Point(current.X, current.Y + bottom));
                                result.Add(new Point(current.X - left, current.Y));
                            }
                            else if (angle < 270d)
                            {
                                result.Add(new Point(current.X - left, current.Y));
                                result.Add(new Point(current.X, current.Y - top));
                                result.Add(new Point(current.X + right, current.Y));
                                result.Add(new Point(current.X, current.Y + bottom));
                            }
                            else
                            {
                                result.Add(new Point(current.X, current.Y + bottom));
                                result.Add(new Point(current.X - left, current.Y));
                                result.Add(new Point(current.X, current.Y - top));
                                result.Add(new Point(current.X + right, current.Y));
                            }
                        }
                        else
                        {
                            result.Add(new Point(current.X - left, current.Y - top));
                            result.Add(new Point(current.X + right, current.Y - top));
                        }
                    }
                    else if (hasBottom)
                    {
                        result.Add(new Point(current.X - left, current.Y + bottom));
                        result.Add(new Point(current.X - left, current.Y - top));
                    }
                    else
                    {
                        result.Add(new Point(current.X - left, current.Y - top));
                    }
                }
                else if (hasRight)
                {
                    // Left and right without top or bottom is treated as impossible and throws;
                    // top and bottom alone throw in the same way below.
                    if (!hasBottom)
                    {
                        throw new System.InvalidOperationException();
                    }
                    result.Add(new Point(current.X + right, current.Y + bottom));
                    result.Add(new Point(current.X - left, current.Y + bottom));
                }
                else if (hasBottom)
                {
                    result.Add(new Point(current.X - left, current.Y + bottom));
                }
                else
                {
                    result.Add(new Point(current.X - left, current.Y));
                }
            }
            else if (hasTop)
            {
                if (hasRight)
                {
                    if (hasBottom)
                    {
                        result.Add(new Point(current.X + right, current.Y - top));
                        result.Add(new Point(current.X + right, current.Y + bottom));
                    }
                    else
                    {
                        result.Add(new Point(current.X + right, current.Y - top));
                    }
                }
                else
                {
                    if (hasBottom)
                    {
                        throw new System.InvalidOperationException();
                    }
                    result.Add(new Point(current.X, current.Y - top));
                }
            }
            else if (hasRight)
            {
                if (hasBottom)
                {
                    result.Add(new Point(current.X + right, current.Y + bottom));
                }
                else
                {
                    result.Add(new Point(current.X + right, current.Y));
                }
            }
            else if (hasBottom)
            {
                result.Add(new Point(current.X, current.Y + bottom));
            }
            else
            {
                // With no side set, the vertex is kept as is.
                result.Add(current);
            }
        }
        return new Polygon(result);
    }

    /// <summary>
    /// Both angles are shifted so the threshold becomes zero. Landing exactly on it gives false,
    /// first above and second below gives true, the reverse gives false, and same signs give first
    /// &lt; second. For example, threshold 0 with angles 90 and 180 is true.
    /// </summary>
    private static bool IsTurnAcross(double first, double second, double threshold)
    {
        first -= threshold;
        second -= threshold;
        if (first == 0d || second == 0d)
        {
            return false;
        }
        if (first > 0d && second < 0d)
        {
            return true;
        }
        if (second > 0d && first < 0d)
        {
            return false;
        }
        return first < second;
    }

    /// <summary>
    /// Degrees from 0 to 360 with Y growing downward: dx &gt; 0 and dy = 0 give 0, up is 90, down
    /// is 270, and a zero vector gives 180. Between the axes the value is 90 times |dy|/length,
    /// which orders directions within a quadrant; for example, dx 1 and dy -1 give about 63.6.
    /// </summary>
    private static double GetAngle(double dx, double dy)
    {
        if (dy == 0d)
        {
            return dx > 0d ? 0 : 180;
        }
        if (dx == 0d)
        {
            return dy > 0d ? 270 : 90;
        }
        double ratio = dx * dx / (dy * dy);
        double angle = 90d * System.Math.Sqrt(1d / (ratio + 1d));
        if (!(dx > 0d))
        {
            if (!(dy < 0d))
            {
                return 180d + angle;
            }
            return 180d - angle;
        }
        if (!(dy < 0d))
        {
            return 360d - angle;
        }
        return angle;
    }

    /// <summary>
    /// Each point moves by (dx, dy); for example, (2, 3) with dx 1 and dy -1 becomes (3, 2).
    /// </summary>
    internal static Polygon Translate(Polygon polygon, int dx, int dy)
    {
        Point[] points = polygon.GetPoints();
        for (int i = 0; i < points.Length; i++)
        {
            points[i] = new Point(points[i].X + dx, points[i].Y + dy);
        }
        return new Polygon(points);
    }

    public static bool Intersects(Polygon first, Polygon second)
    {
        return Intersect(first, second) != null;
    }

    private static PathList ToPath(Polygon polygon)
    {
        PathList path = new PathList();
        foreach (Point point in polygon.GetPoints())
        {
            // Coordinates widen to long for the clipper, and ToPolygon narrows them back with an
            // int cast.
            path.Add(new Vertex((long)point.X, (long)point.Y));
        }
        return path;
    }

    private static Polygon ToPolygon(PathList path)
    {
        Point[] points = new Point[path.Count()];
        for (int i = 0; i < points.Length; i++)
        {
            points[i] = new Point((int)path[i].X, (int)path[i].Y);
        }
        return new Polygon(points);
    }

    private static Polygon[] ToPolygons(PolygonList paths)
    {
        Polygon[] result = new Polygon[paths.Count()];
        for (int i = 0; i < result.Length; i++)
        {
            result[i] = ToPolygon(paths[i]);
        }
        return result;
    }
}
