/// <summary>
/// Turns a list of points into one chain of cubic Bézier control points that passes through every
/// input point. BuildBezierSegments pads the points for closed curves, then calls BuildSegment once
/// per segment. BuildSegment gets each segment's tangents from its neighbouring points, scaled by
/// tension. The segments are packed so that neighbours share an endpoint, and n segments give 3n+1
/// points.
/// </summary>
internal static class BezierSpline
{
    public static Offset2D[] BuildBezierSegments(Offset2D[] points, bool closed, float tension)
    {
        // An open curve with n points has n-1 segments, and a closed one adds a segment back to
        // the first point. For example, 4 points give 3 segments open and 4 closed, so the result
        // holds 10 or 13 points.
        int segmentCount = points.Length - 1;
        if (closed)
        {
            segmentCount++;
        }

        Offset2D[] result = new Offset2D[segmentCount * 3 + 1];
        Offset2D[] source;

        if (closed)
        {
            // A closed source is padded as [last, all points, first, second], so A,B,C becomes
            // C,A,B,C,A,B. Each segment index k+1 then has a previous, next and after-next point
            // with no wrap-around arithmetic.
            source = new Offset2D[points.Length + 3];
            points.CopyTo(source, 1);
            source[0] = points[points.Length - 1];
            source[points.Length + 1] = source[1];
            source[points.Length + 2] = source[2];
        }
        else
        {
            source = points;
        }

        for (int k = 0; k < segmentCount; k++)
        {
            int index = closed ? k + 1 : k;
            Offset2D[] segment = BuildSegment(source, index, tension);
            // Segment k writes its end at k*3+3, and segment k+1 writes the same point again as
            // its start, so the shared slot keeps one consistent value.
            result[k * 3] = segment[0];
            result[k * 3 + 1] = segment[1];
            result[k * 3 + 2] = segment[2];
            result[k * 3 + 3] = segment[3];
        }

        return result;
    }

    private static Offset2D[] BuildSegment(Offset2D[] points, int index, float tension)
    {
        Offset2D[] segment = new Offset2D[4];

        // Only an open curve hits these clamps: the first segment uses itself as its previous
        // point and the last segment uses its end as the after-next point, which gives one-sided
        // tangents at the ends.
        int previous = index - 1;
        if (previous < 0)
        {
            previous = 0;
        }

        int current = index;
        int next = index + 1;
        int afterNext = index + 2;
        if (afterNext > points.Length - 1)
        {
            afterNext = next;
        }

        Offset2D start = points[current];
        Offset2D end = points[next];

        // Each tangent is tension times the chord across the neighbours. The controls then sit a
        // third of a tangent away from each end. For example, with tension 0.5, previous (0,0),
        // start (1,0) and next (2,0), the tangent is (1,0) and firstControl is (4/3, 0).
        Offset2D startTangent = new Offset2D(
            tension * (points[next].GetX() - points[previous].GetX()),
            tension * (points[next].GetY() - points[previous].GetY()));
        Offset2D endTangent = new Offset2D(
            tension * (points[afterNext].GetX() - points[current].GetX()),
            tension * (points[afterNext].GetY() - points[current].GetY()));

        Offset2D firstControl = new Offset2D(
            (startTangent.GetX() + 3f * start.GetX()) / 3f,
            (startTangent.GetY() + 3f * start.GetY()) / 3f);
        Offset2D secondControl = new Offset2D(
            (3f * end.GetX() - endTangent.GetX()) / 3f,
            (3f * end.GetY() - endTangent.GetY()) / 3f);

        segment[0] = start;
        segment[1] = firstControl;
        segment[2] = secondControl;
        segment[3] = end;

        return segment;
    }
}
