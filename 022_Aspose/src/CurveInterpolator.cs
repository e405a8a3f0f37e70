using System;
using Aspose.PSD;

/// <summary>
/// Represents a class that is used to interpolate numerical data and evaluate this data later.
/// </summary>
internal sealed class CurveInterpolator
{
    private PointF[] values;

    /// <summary>
    /// Sets the numerical data to use, sorted by ascending X value.
    /// </summary>
    /// <param name="vals">Numerical data to use for interpolation.</param>
    public void SetPoints(PointF[] vals)
    {
        PointF[] data = new PointF[vals.Length];
        Array.Copy(vals, data, vals.Length);

        // Sort instances based on X
        Array.Sort(data, CompareInstances);
        this.values = data;
    }

    /// <summary>
    /// Retrieves an interpolated Y value for specified X value.
    /// </summary>
    /// <param name="x">X value to use for interpolation.</param>
    /// <returns>An interpolated Y value for the given X value.</returns>
    public double Evaluate(double x)
    {
        if (values == null)
        {
            throw new ArgumentException("Error_FunctionNotEvaluated");
        }

        // Try to get the nearest items
        PointF prev, cur, next;
        int compareResult = FindNearest(x, out prev, out cur, out next);

        // The value lies outside the data range.
        if (compareResult != 0)
        {
            return cur.Y;
        }

        // The value lies inside the data range, interpolate.
        return this.InterpolateLocal(x, prev, cur, next);
    }


    /// <summary>
    /// Does actual interpolation of instances.
    /// </summary>
    /// <param name="x">X value to use for interpolation</param>
    /// <param name="prev">A PointF instance whose X is less or equal to argument and is closest to it.</param>
    /// <param name="cur">A PointF instance whose x is more or equal to argument and is closest to it.</param>
    /// <param name="next">A PointF instance located after <paramref name="cur"/>.</param>
    /// <returns>An interpolated Y value for the given X value.</returns>
    private double InterpolateLocal(double x, PointF prev, PointF cur, PointF next)
    {
        double t;
        if (x <= cur.X)
        {
            t = (x - prev.X) / (cur.X - prev.X) / 2;
        }
        else
        {
            t = 0.5 + ((x - cur.X) / (next.X - cur.X) / 2);
        }

        double diff = ((prev.Y + next.Y) / 2) - cur.Y;
        double y0 = prev.Y;
        double y1 = cur.Y - diff;
        double y2 = next.Y;

        return QuadraticBezier(y0, y1, y2, t);
    }

    /// <summary>
    /// Calculates a value of a function that represents a quadratic Bezier curve in the specified <paramref name="position"/>.
    /// </summary>
    /// <param name="startValue">Y value at start of the curve.</param>
    /// <param name="controlValue">Y value of the control point.</param>
    /// <param name="endValue">Y value at the end of the curve.</param>
    /// <param name="position">A position within 0..1 segment to evaluate function at.</param>
    /// <returns>A Y value for specified position.</returns>
    internal static double QuadraticBezier(double startValue, double controlValue, double endValue, double position)
    {
        double oneMinusT = 1 - position;
        return oneMinusT * oneMinusT * startValue + 2 * oneMinusT * position * controlValue + position * position * endValue;
    }

    /// <summary>
    /// Finds the position of bezier curve controlpoint for the specified start and end values and the value at given position.
    /// </summary>
    /// <param name="startValue">T-value (y) at start.</param>
    /// <param name="valueAtPos">T-value (y) at givem position.</param>
    /// <param name="endValue">T-value (y) at end.</param>
    /// <param name="position">Position of valueAtPos parameter.</param>
    /// <returns>T-value (y) at control point.</returns>
    internal static double SolveRoot(double startValue, double valueAtPos, double endValue, double position)
    {
        startValue *= 1e15;
        valueAtPos *= 1e15;
        endValue *= 1e15;
        position *= 1e15;
        double a = startValue - (2 * valueAtPos) + endValue;
        double b = startValue - valueAtPos + Math.Sqrt(((valueAtPos - startValue) * (valueAtPos - startValue)) - (a * (startValue - position)));
        b = b / a;
        return b;
    }

    /// <summary>
    /// Compares two <see cref="PointF"/> instances based on their X value.
    /// </summary>
    /// <param name="a">One of the items to compare.</param>
    /// <param name="b">Another item to compare.</param>
    /// <returns>0 if both values are the same or differ by a small value, 1 or -1 otherwise.</returns>
    private static int CompareInstances(PointF a, PointF b)
    {
        const double precision = 0.001;
        if (Math.Abs(a.X - b.X) < precision)
        {
            return 0;
        }

        return a.X - b.X < 0 ? -1 : 1;
    }

    /// <summary>
    /// Searches for a <see cref="PointF"/> instance with closest X value for the specified <paramref name="target"/>
    /// and the instances before and after it.
    /// </summary>
    /// <param name="target">X value to search for.</param>
    /// <param name="previous">Previous instance.</param>
    /// <param name="current">Instance with closest X to the target.</param>
    /// <param name="next">Next instance.</param>
    /// <returns>-1 if the target lies before the data, 1 if it lies after the data, 0 otherwise.</returns>
    private int FindNearest(double target, out PointF previous, out PointF current, out PointF next)
    {
        int countOfElement = this.values.Length;
        if (target <= this.values[0].X)
        {
            next = this.values[0];
            current = next;
            previous = current;
            return -1;
        }

        if (target >= this.values[countOfElement - 1].X)
        {
            next = this.values[countOfElement - 1];
            current = next;
            previous = current;
            return 1;
        }

        int start = 0;
        int end = countOfElement - 1;
        while (start + 1 < end)
        {
            int mid = start + ((end - start) / 2);
            if (target <= this.values[mid].X)
            {
                end = mid;
            }
            else
            {
                start = mid;
            }
        }

        if ((start % 2) != 0)
        {
            previous = this.values[start];
            current = this.values[end];
            next = end < countOfElement - 1 ? this.values[end + 1] : current;
        }
        else
        {
            next = this.values[end];
            current = this.values[start];
            previous = start > 0 ? this.values[start - 1] : current;
        }

        return 0;
    }
}
