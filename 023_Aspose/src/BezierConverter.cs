/// <summary>
/// Turns a list of points into a chain of cubic Bezier curves that pass through every point.
/// ComputeControlPoints gives each point a tangent scaled by tension and puts two control points a
/// third of a tangent in from each span's ends. ToBezierSegments reads that flat list four entries
/// at a time.
/// </summary>
internal sealed class BezierConverter
{
    public BezierConverter()
    {
    }

    public static BezierCurve[] ToBezierSegments(ControlPoint[] points,
                                                 float tension)
    {
        // One curve per gap between neighbouring points; the loop fills every slot, since the
        // control list has 3 * (points.Length - 1) + 1 entries.
        BezierCurve[] segments = new BezierCurve[points.Length - 1];
        ControlPoint[] controls = ComputeControlPoints(points,
                                                       tension);
        int index = 0;
        // Steps by three so each curve starts where the previous one ended, using indices 0..3,
        // 3..6 and so on.
        for (int i = 0;
             i < controls.Length - 3;
             i += 3)
        {
            segments[index++] = new CubicBezier(controls[i],
                                                controls[i + 1],
                                                controls[i + 2],
                                                controls[i + 3]);
        }

        return segments;
    }

    public static ControlPoint[] ComputeControlPoints(ControlPoint[] points,
                                                      float tension)
    {
        if (points == null)
        {
            throw new System.ArgumentNullException(ResourceCache.Lookup(596716092));
        }

        // Needs at least two points. End tangents use the one adjacent span and inner tangents
        // span both neighbours, e.g. x values 0, 3, 6 with tension 1 give tangents 3, 6 and 3.
        ControlPoint[] tangents = new ControlPoint[points.Length];
        int last = points.Length - 1;
        tangents[0].SetX((points[1].GetX() - points[0].GetX()) * tension);
        tangents[0].SetY((points[1].GetY() - points[0].GetY()) * tension);
        tangents[last].SetX((points[last].GetX() - points[last - 1].GetX()) * tension);
        tangents[last].SetY((points[last].GetY() - points[last - 1].GetY()) * tension);
        for (int i = 1;
             i < last;
             i++)
        {
            tangents[i].SetX((points[i + 1].GetX() - points[i - 1].GetX()) * tension);
            tangents[i].SetY((points[i + 1].GetY() - points[i - 1].GetY()) * tension);
        }

        ControlPoint[] firstControls = new ControlPoint[last];
        ControlPoint[] secondControls = new ControlPoint[last];
        for (int i = 0;
             i < last;
             i++)
        {
            // With those numbers the first span gets controls at x = 0 + 3/3 = 1 and x = 3 - 6/3 =
            // 1; a smaller tension pulls the controls towards the points.
            firstControls[i].SetX(points[i].GetX() + tangents[i].GetX() / 3f);
            firstControls[i].SetY(points[i].GetY() + tangents[i].GetY() / 3f);
            secondControls[i].SetX(points[i + 1].GetX() - tangents[i + 1].GetX() / 3f);
            secondControls[i].SetY(points[i + 1].GetY() - tangents[i + 1].GetY() / 3f);
        }

        // Interleaves point, first control and second control per span, then appends the last
        // point, so 3 points give 7 entries.
        ControlPoint[] result = new ControlPoint[last * 3 + 1];
        for (int i = 0;
             i < last;
             i++)
        {
            result[3 * i] = points[i];
            result[3 * i + 1] = firstControls[i];
            result[3 * i + 2] = secondControls[i];
        }

        result[last * 3] = points[last];
        return result;
    }
}
