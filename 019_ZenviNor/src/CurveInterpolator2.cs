/*
 * Interpolates y for a given x across a set of points, fitting each consecutive triple with a
 * quadratic Bézier that passes through all three. SetPoints must run before Interpolate.
 * Interpolate calls FindSegment to pick the triple around x, then EvaluateSegment maps x to a
 * curve parameter and evaluates the curve there.
 */
using ZenviNor;
using System;

[StringValue]
internal sealed class CurveInterpolator2
{
    private PointF[] points;

    public void SetPoints(PointF[] values)
    {
        PointF[] sorted = new PointF[values.Length];
        Array.Copy(values, sorted, values.Length);
        // Sorting happens on a copy, so the caller's array keeps its order. X values within 0.001
        // of each other compare equal, and their relative order is not fixed.
        Array.Sort<PointF>(sorted, new Comparison<PointF>(ComparePoints));
        this.points = sorted;
    }

    public double Interpolate(double x)
    {
        if (this.points == null)
            throw new ArgumentException(ResourceStrings2.GetString(-923665832));

        PointF first, middle, last;
        // Outside the points' X range, the result is clamped to the Y of the nearest end point.
        if (this.FindSegment(x, out first, out middle, out last) != 0)
        {
            return middle.Y;
        }

        return this.EvaluateSegment(x, first, middle, last);
    }

    internal static double EvaluateQuadratic(double start, double control, double end, double t)
    {
        double inverse = 1d - t;
        // Bernstein form of a quadratic Bézier: t = 0 gives start and t = 1 gives end.
        return inverse * inverse * start + 2d * inverse * t * control + t * t * end;
    }

    internal static double SolveParameter(double start, double control, double end, double value)
    {
        start *= 1e+15;
        control *= 1e+15;
        end *= 1e+15;
        value *= 1e+15;
        double denominator = start - 2d * control + end;
        // Solves (start − 2·control + end)t² + 2(control − start)t + start − value = 0 and takes
        // the root with the plus sign of the square root.
        return (start - control + Math.Sqrt((control - start) * (control - start) - denominator * (start - value))) / denominator;
    }

    private static int ComparePoints(PointF left, PointF right)
    {
        if (Math.Abs(left.X - right.X) < 0.001)
        {
            return 0;
        }

        if (left.X - right.X < 0f)
        {
            return -1;
        }

        return 1;
    }

    private double EvaluateSegment(double x, PointF first, PointF middle, PointF last)
    {
        double t;
        if (x <= middle.X)
        {
            // x maps linearly onto t: first..middle becomes 0..0.5, and middle..last becomes
            // 0.5..1.
            t = (x - first.X) / (middle.X - first.X) / 2d;
        }
        else
        {
            t = 0.5 + (x - middle.X) / (last.X - middle.X) / 2d;
        }

        double deviation = (first.Y + last.Y) / 2d - middle.Y;
        double start = first.Y;
        // Setting control to 2·middle minus the mean of the end Ys makes the curve hit middle.Y at
        // t = 0.5. With Y values 0, 1, 0 the control is 2, and 0.25·0 + 0.5·2 + 0.25·0 = 1.
        double control = middle.Y - deviation;
        double end = last.Y;
        return EvaluateQuadratic(start, control, end, t);
    }

    private int FindSegment(double x, out PointF first, out PointF middle, out PointF last)
    {
        int count = this.points.Length;
        if (x <= this.points[0].X)
        {
            last = this.points[0];
            middle = last;
            first = last;
            return -1;
        }

        if (x >= this.points[count - 1].X)
        {
            last = this.points[count - 1];
            middle = last;
            first = last;
            return 1;
        }

        int low = 0;
        int high = count - 1;
        // The search keeps points[low].X < x <= points[high].X and ends with high = low + 1.
        while (low + 1 < high)
        {
            int center = low + (high - low) / 2;
            if (x <= this.points[center].X)
            {
                high = center;
            }
            else
            {
                low = center;
            }
        }

        // Triples are centred on even indices: an odd low takes (low, high, high+1), and an even
        // low takes (low−1, low, high). At either end, the missing neighbour is replaced by the
        // middle point.
        if (low % 2 != 0)
        {
            first = this.points[low];
            middle = this.points[high];
            last = high < count - 1 ? this.points[high + 1] : middle;
        }
        else
        {
            last = this.points[high];
            middle = this.points[low];
            first = low > 0 ? this.points[low - 1] : middle;
        }

        return 0;
    }
}
