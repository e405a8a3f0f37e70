using System;
using ZenviNor;

[StringValueAttribute]
internal sealed class CurveInterpolator
{
    private PointF[] points;

    public void SetPoints(PointF[] source)
    {
        PointF[] array = new PointF[source.Length];
        Array.Copy(source, array, source.Length);
        Array.Sort(array, ComparePoints);
        points = array;
    }

    public double Interpolate(double x)
    {
        if (points == null)
        {
            throw new ArgumentException(ResourceStrings2.GetString(-923665832));
        }
        int count = points.Length;
        PointF left;
        PointF right;
        if (x <= points[0].X)
        {
            left = points[0];
            right = left;
        }
        else if (x >= points[count - 1].X)
        {
            left = points[count - 1];
            right = left;
        }
        else
        {
            int low = 0;
            int high = count - 1;
            while (low + 1 < high)
            {
                int middle = low + (high - low) / 2;
                if (x <= points[middle].X)
                {
                    high = middle;
                }
                else
                {
                    low = middle;
                }
            }
            left = points[high - 1];
            right = points[high];
        }
        if (Math.Abs(left.X - right.X) < 1E-05)
        {
            return left.Y;
        }
        return left.Y + (double)(right.Y - left.Y) / (double)(right.X - left.X) * (double)(x - left.X);
    }

    private int ComparePoints(PointF first, PointF second)
    {
        if (Math.Abs(first.X - second.X) < 0.001)
        {
            return 0;
        }
        if (first.X - second.X < 0f)
        {
            return -1;
        }
        return 1;
    }
}
