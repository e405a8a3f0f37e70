/*
 * Piecewise-linear interpolation over a point set: SetPoints stores an X-sorted copy, and
 * Interpolate locates the segment around a value by binary search. Outside the covered X range it
 * returns the first or last Y.
 */
using System;
using Aspose.PSD;

/// <summary>
/// Linear interpolation
/// </summary>
internal sealed class CurveInterpolator2
{
    // array of points
    private PointF[] table;

    /// <summary>
    /// constructor
    /// </summary>
    public CurveInterpolator2()
    { }

    /// <summary>
    /// Sorting a copy leaves the caller's array untouched; X values within 0.001 of each other
    /// compare as equal.
    /// </summary>
    public void SetPoints(PointF[] points)
    {
        PointF[] temp = new PointF[points.Length];
        Array.Copy(points, temp, points.Length);
        Array.Sort(temp, SortPoint);
        table = temp;
    }

    public double Interpolate(double value)
    {
        if (table == null) throw new ArgumentException("Points not received");
        int tableLen = table.Length;
        PointF end;
        PointF start;

        // if value before first point
        if (value <= table[0].X)
        {
            start = table[0];
            end = start;
        }
        // if value after last point
        else if (value >= table[tableLen - 1].X)
        {
            start = table[tableLen - 1];
            end = start;
        }
        // if value between points
        else
        {
            int pos1 = 0;
            int pos2 = tableLen - 1;
            // Keeps table[pos1].X < value <= table[pos2].X until the indices are adjacent; for Xs
            // 0, 10, 20, 30 and value 15 it ends on the segment from 10 to 20.
            while (pos1 + 1 < pos2)
            {
                int half = pos1 + (pos2 - pos1) / 2;
                if (value <= table[half].X)
                {
                    pos2 = half;
                }
                else
                {
                    pos1 = half;
                }
            }
            start = table[pos2 - 1];
            end = table[pos2];
        }


        // Ends with equal X, as in the clamped cases, return Y directly instead of dividing by
        // zero; points (10,100) and (20,200) give 150 for value 15.
        if (Math.Abs(start.X - end.X) < 0.00001)
        {
            return start.Y;        // point
        }
        else
        {
            // calculate interpolation
            return start.Y + (double)(end.Y - start.Y) / (double)(end.X - start.X) * (value - start.X);
        }

    }

    // sort function
    private int SortPoint(PointF p1, PointF p2)
    {
        if (Math.Abs(p1.X - p2.X) < 0.001)
        {
            return 0;
        }
        else if (p1.X - p2.X < 0)
        {
            return -1;
        }
        else
        {
            return 1;
        }
    }

}
