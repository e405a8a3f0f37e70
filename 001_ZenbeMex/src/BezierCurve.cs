/// <summary>
/// Evaluates one quadratic Bézier segment read from a point list at a given index. The constructor
/// copies the three points and precomputes per-axis polynomial coefficients, so PointAt only
/// computes a·t² + b·t + c, where c is the start coordinate.
/// </summary>
internal sealed class BezierCurve
{
    private readonly System.Drawing.PointF start;
    private readonly System.Drawing.PointF control;
    private readonly System.Drawing.PointF end;
    private readonly System.Drawing.PointF coefficientA;
    private readonly System.Drawing.PointF coefficientB;

    internal BezierCurve(BezierPointList points, int index)
    {
        start = points.GetStartPoint(index);
        control = points.GetControlPoint(index);
        end = points.GetEndPoint(index);
        // Per axis, a = p0 − 2·p1 + p2 and b = 2·(p1 − p0), from expanding (1−t)²·p0 + 2t(1−t)·p1
        // + t²·p2. Example: start (0,0), control (1,2) and end (2,0) give a = (0,−4) and b =
        // (2,4).
        coefficientA = new System.Drawing.PointF(ComputeCoefficientA(true), ComputeCoefficientA(false));
        coefficientB = new System.Drawing.PointF(ComputeCoefficientB(true), ComputeCoefficientB(false));
    }

    internal System.Drawing.PointF PointAt(float t)
    {
        // A parameter outside 0..1 returns PointF.Empty, which is (0,0), instead of an
        // extrapolated point. The values 0 and 1 return the stored endpoints exactly.
        if (t < 0f || t > 1f)
        {
            return System.Drawing.PointF.Empty;
        }
        if (t == 0f)
        {
            return start;
        }
        if (t == 1f)
        {
            return end;
        }
        float x = Evaluate(t, true);
        float y = Evaluate(t, false);
        return new System.Drawing.PointF(x, y);
    }

    private float Evaluate(float t, bool isX)
    {
        float a = isX ? coefficientA.X : coefficientA.Y;
        float b = isX ? coefficientB.X : coefficientB.Y;
        float c = isX ? start.X : start.Y;
        // With the example coefficients, t = 0.5 gives x = 0 + 0.5·2 + 0 = 1 and y = −4·0.25 +
        // 0.5·4 + 0 = 1.
        return a * MathUtil.Square(t) + t * b + c;
    }

    private float ComputeCoefficientA(bool isX)
    {
        float p0 = isX ? start.X : start.Y;
        float p1 = isX ? control.X : control.Y;
        float p2 = isX ? end.X : end.Y;
        return p0 - 2f * p1 + p2;
    }

    private float ComputeCoefficientB(bool isX)
    {
        float p0 = isX ? start.X : start.Y;
        float p1 = isX ? control.X : control.Y;
        return -2f * p0 + 2f * p1;
    }

    internal System.Drawing.PointF CoefficientAValue()
    {
        return coefficientA;
    }

    internal System.Drawing.PointF CoefficientBValue()
    {
        return coefficientB;
    }

    internal System.Drawing.PointF GetStart()
    {
        return start;
    }
}
