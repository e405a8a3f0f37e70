/*
 * Axis-aligned 2D box kept as four min/max doubles, grown to bound points, other boxes and
 * curve-like shapes. Callers seed it with Assign and then widen it with the Expand overloads,
 * because the fields start at zero and expanding a fresh box would always pull the origin in. The
 * AddCurve overloads keep that order themselves: they reset the box to the segment's first indexed
 * point, add a second indexed point, then add curve points at the parameters the segment reports.
 */
using System;

internal sealed class BoundingBox5
{
    private double minX;
    private double minY;
    private double maxX;
    private double maxY;

    public double MinX()
    {
        return minX;
    }

    public void SetMinX(double value)
    {
        minX = value;
    }

    public double MinY()
    {
        return minY;
    }

    public void SetMinY(double value)
    {
        minY = value;
    }

    public double MaxX()
    {
        return maxX;
    }

    public void SetMaxX(double value)
    {
        maxX = value;
    }

    public double MaxY()
    {
        return maxY;
    }

    public void SetMaxY(double value)
    {
        maxY = value;
    }

    public double Width()
    {
        return MaxX() - MinX();
    }

    public double Height()
    {
        return MaxY() - MinY();
    }

    /// <summary>
    /// Each coordinate can only widen; for a box from (0,0) to (2,2), expanding by (3,-1) gives
    /// (0,-1) to (3,2).
    /// </summary>
    public void Expand(DoublePoint2 point)
    {
        SetMinX(Math.Min(MinX(), point.GetX()));
        SetMinY(Math.Min(MinY(), point.GetY()));
        SetMaxX(Math.Max(MaxX(), point.GetX()));
        SetMaxY(Math.Max(MaxY(), point.GetY()));
    }

    public void Expand(Vector22 vector)
    {
        Expand(new DoublePoint2(vector.cdkt, vector.cdku));
    }

    /// <summary>
    /// Adding the two opposite corners is enough because the box is axis-aligned.
    /// </summary>
    public void Expand(BoundingBox5 other)
    {
        Expand(new DoublePoint2(other.MinX(), other.MinY()));
        Expand(new DoublePoint2(other.MaxX(), other.MaxY()));
    }

    public bool Contains(DoublePoint2 point)
    {
        if (!NumericComparer.IsOrderedSingle(MinX(), point.GetX(), MaxX()))
        {
            return false;
        }

        return NumericComparer.IsOrderedSingle(MinY(), point.GetY(), MaxY());
    }

    /// <summary>
    /// Returns true when the two boxes overlap or touch on both axes, not only when other lies
    /// inside this one; (0,0)-(2,2) and (2,1)-(5,5) give true.
    /// </summary>
    public bool Contains(BoundingBox5 other)
    {
        if (other.MinX() <= MaxX() && MinX() <= other.MaxX() && other.MinY() <= MaxY())
        {
            return MinY() <= other.MaxY();
        }

        return false;
    }

    /// <summary>
    /// Collapses the box to zero size at the point and discards any earlier bounds.
    /// </summary>
    public void Assign(DoublePoint2 point)
    {
        double coordinate = point.GetX();
        SetMaxX(coordinate);
        SetMinX(coordinate);
        coordinate = point.GetY();
        SetMaxY(coordinate);
        SetMinY(coordinate);
    }

    public void AddCurve(Curve3 curve)
    {
        AddCurve(curve, curve, 0.0, 1.0);
    }

    public void AddCurve(NodeBase2 node)
    {
        node.Apply(this);
    }

    /// <summary>
    /// Parameters found on segment are mapped from 0..1 into start..end before evaluating curve;
    /// with start 0.5, end 1 and a parameter 0.4, t becomes 0.7.
    /// </summary>
    public void AddCurve(Curve3 curve, Curve3 segment, double start, double end)
    {
        Assign(segment[0]);
        Expand(segment[2]);
        double[] parameters = new double[2];
        int count = 0;
        if (!segment.awcr())
        {
            count = segment.awct(ref parameters[0]);
        }

        if (!segment.awcs())
        {
            // The second call writes from slot count onward, so its results follow those of the
            // first.
            count += segment.awcu(ref parameters[count]);
        }

        for (int i = 0; i < count; i++)
        {
            double t = start + (end - start) * parameters[i];
            Expand(curve.awcq(t));
        }
    }

    public void AddCurve(BilinearPatch patch)
    {
        AddCurve(patch, patch, 0.0, 1.0);
    }

    public void AddCurve(BilinearPatch patch, BilinearPatch segment, double start, double end)
    {
        Assign(segment[0]);
        Expand(segment[3]);
        double[] parameters = new double[4];
        int count = 0;
        if (!segment.eyzh())
        {
            count = segment.eyyz(parameters);
        }

        // The extra buffer receives the unused tail of parameters and is filled by the second
        // call. Its first 4 - count slots are then copied back after the first results, so every
        // found parameter sits in order from index 0.
        if (!segment.eyzi())
        {
            double[] extra = new double[4];
            Array.Copy(parameters, count, extra, 0, 4 - count);
            int extraCount = segment.eyza(extra);
            Array.Copy(extra, 0, parameters, count, 4 - count);
            count += extraCount;
        }

        for (int i = 0; i < count; i++)
        {
            double t = start + (end - start) * parameters[i];
            Expand(patch.eyzg(t));
        }
    }

    /// <summary>
    /// NaN coordinates also make this false, since every comparison with NaN fails.
    /// </summary>
    public bool IsValid()
    {
        if (MinX() <= MaxX() && MinY() <= MaxY())
        {
            return true;
        }

        return false;
    }
}
