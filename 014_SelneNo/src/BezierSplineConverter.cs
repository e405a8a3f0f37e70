/*
 * Turns a sequence of points into a chain of cubic Bezier segments. Each segment's control points
 * come from the neighbouring points scaled by tension, and a closed curve wraps around to its
 * first point. ToBezierSegments pads the input when closed, asks ComputeSegment for each segment's
 * four points and packs them end to end.
 */
using System.Drawing;

internal static class BezierSplineConverter {

    public static PointF[] ToBezierSegments(PointF[] values, bool closed, float tension) {
        int segmentCount = values.Length - 1;
        if (closed) {
            segmentCount++;
        }

        // Neighbouring segments share an end point, so n segments need 3n + 1 points: four open
        // points give 3 segments and 10 points, while four closed points give 4 segments and 13
        // points.
        PointF[] result = new PointF[segmentCount * 3 + 1];
        PointF[] points;
        if (closed) {
            // The closed copy is laid out as [last, p0..pn-1, p0, p1], so every segment, including
            // the one back to p0, has a point before it and two after it; the loop then starts one
            // slot in.
            points = new PointF[values.Length + 3];
            values.CopyTo(points, 1);
            points[0] = values[values.Length - 1];
            points[values.Length + 1] = points[1];
            points[values.Length + 2] = points[2];
        } else {
            points = values;
        }
        for (int i = 0; i < segmentCount; i++) {
            int startIndex = (closed ? (i + 1) : i);
            PointF[] segment = BezierSplineConverter.ComputeSegment(points, startIndex, tension);
            result[i * 3] = segment[0];
            result[i * 3 + 1] = segment[1];
            result[i * 3 + 2] = segment[2];
            result[i * 3 + 3] = segment[3];
        }
        return result;
    }

    private static PointF[] ComputeSegment(PointF[] point, int valueIndex, float tensionValue) {
        PointF[] segment = new PointF[4];
        // On an open curve the first segment reuses its own start as the previous point, and the
        // last segment uses next again as afterNext, so the end tangents are one-sided.
        int previous = valueIndex - 1;
        if (previous < 0) {
            previous = 0;
        }

        int current = valueIndex;
        int next = valueIndex + 1;
        int afterNext = valueIndex + 2;
        if (afterNext > point.Length - 1) {
            afterNext = next;
        }

        PointF start = point[current];
        PointF end = point[next];
        PointF startTangent = new PointF(tensionValue * (point[next].X - point[previous].X), tensionValue * (point[next].Y - point[previous].Y));
        PointF endTangent = new PointF(tensionValue * (point[afterNext].X - point[current].X), tensionValue * (point[afterNext].Y - point[current].Y));
        // Each control point sits a third of a tangent away from its end point: with tension 0.5
        // and neighbours at (0,0) and (6,0), the tangent is (3,0) and control1 is start + (1,0).
        PointF control1 = new PointF((startTangent.X + 3f * start.X) / 3f, (startTangent.Y + 3f * start.Y) / 3f);
        PointF control2 = new PointF((3f * end.X - endTangent.X) / 3f, (3f * end.Y - endTangent.Y) / 3f);
        segment[0] = start;
        segment[1] = control1;
        segment[2] = control2;
        segment[3] = end;
        return segment;
    }
}
