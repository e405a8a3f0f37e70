/*
 * Adds smooth curves through a set of points to a path as cubic Bézier segments. Each public entry
 * checks the point count and builds a tangent for each point, scaled by tension / 3. Open curves
 * clamp the neighbour indices at the ends, while closed curves wrap them. AddBeziers then emits
 * one segment per neighbouring pair, with the control points set to the point plus its tangent and
 * the next point minus the next point's tangent.
 */
using System;

internal static class CurveSmoother {
    public static void SmoothCurve(PathGeometry2 path, Vector22[] points, float tension, bool startFigure) {
        int count = points.Length;
        if (count < 2) {
            throw new ArgumentException(ResourceStrings2.GetString(-923359587));
        }
        Vector22[] tangents = GetOpenTangents(points, count, tension);
        // Open curves use count - 1 segments, so every point is reached.
        AddBeziers(path, points, tangents, 0, count - 1, false, startFigure);
    }

    public static void SmoothCurve(PathGeometry2 path, Vector22[] points, float tension) {
        SmoothCurve(path, points, tension, true);
    }

    public static void SmoothCurve(PathGeometry2 path, Vector22[] points, int offset, int segments, float tension) {
        int count = points.Length;
        if (count < 2) {
            throw new ArgumentException(ResourceStrings2.GetString(-923359587));
        }
        // offset + segments must stay below count, because each segment also reads the point after
        // it.
        if (offset < 0 || segments <= 0 || offset + segments >= count) {
            throw new ArgumentException(ResourceStrings2.GetString(-923578190));
        }
        Vector22[] tangents = GetOpenTangents(points, count, tension);
        AddBeziers(path, points, tangents, offset, segments, false, true);
    }

    public static void SmoothClosedCurve(PathGeometry2 path, Vector22[] points, float tension) {
        int count = points.Length;
        if (count < 3) {
            throw new ArgumentException(ResourceStrings2.GetString(-923359587));
        }
        Vector22[] tangents = GetClosedTangents(points, count, tension);
        AddBeziers(path, points, tangents, 0, count - 1, true, true);
        path.CloseFigure();
    }

    private static Vector22[] GetOpenTangents(Vector22[] points, int count, float tension) {
        if (count < 2) {
            throw new ArgumentException(ResourceStrings2.GetString(-923359587));
        }
        // Example: points (0,0), (1,0), (2,0) with tension 0.5 give a scale of 1/6. Point 1 gets
        // tangent ((2-0)/6, 0) = (0.333, 0), and point 0, whose previous index is clamped to
        // itself, gets (1/6, 0).
        float scale = tension / 3f;
        Vector22[] tangents = new Vector22[count];
        // With only two points the tangents stay zero, so the single segment is a straight line.
        if (count == 2) {
            return tangents;
        }
        for (int i = 0; i < count; i++) {
            int next = i + 1;
            int previous = i - 1;
            if (next >= count) {
                next = count - 1;
            }
            if (previous < 0) {
                previous = 0;
            }
            // The array starts zeroed, so += acts as plain assignment.
            tangents[i].X += scale * (points[next].X - points[previous].X);
            tangents[i].Y += scale * (points[next].Y - points[previous].Y);
        }
        return tangents;
    }

    private static Vector22[] GetClosedTangents(Vector22[] points, int count, float tension) {
        if (count < 2) {
            throw new ArgumentException(ResourceStrings2.GetString(-923359587));
        }
        float scale = tension / 3f;
        Vector22[] tangents = new Vector22[count];
        if (count == 2) {
            return tangents;
        }
        for (int i = 0; i < count; i++) {
            int next = i + 1;
            int previous = i - 1;
            // Indices wrap, so the first point's tangent uses the last point and the last point's
            // tangent uses the first.
            if (next >= count) {
                next -= count;
            }
            if (previous < 0) {
                previous += count;
            }
            tangents[i].X += scale * (points[next].X - points[previous].X);
            tangents[i].Y += scale * (points[next].Y - points[previous].Y);
        }
        return tangents;
    }

    private static void AddBeziers(PathGeometry2 path, Vector22[] points, Vector22[] tangents, int offset, int segments, bool closed, bool startFigure) {
        // MoveTo starts a new figure. Otherwise LineTo joins the curve to the path's current
        // figure.
        if (closed | startFigure) {
            path.MoveTo(points[offset].X, points[offset].Y);
        } else {
            path.LineTo(points[offset].X, points[offset].Y);
        }
        int index = offset;
        while (index < offset + segments) {
            int next = index + 1;
            path.BezierTo(
                points[index].X + tangents[index].X,
                points[index].Y + tangents[index].Y,
                points[next].X - tangents[next].X,
                points[next].Y - tangents[next].Y,
                points[next].X,
                points[next].Y);
            index++;
        }
        // Closed curves add one more segment, from the last point visited back to points[0].
        if (closed) {
            path.BezierTo(
                points[index].X + tangents[index].X,
                points[index].Y + tangents[index].Y,
                points[0].X - tangents[0].X,
                points[0].Y - tangents[0].Y,
                points[0].X,
                points[0].Y);
            path.CloseFigure();
        }
    }
};
