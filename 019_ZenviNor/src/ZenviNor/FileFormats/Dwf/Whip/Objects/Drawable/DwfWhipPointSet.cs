/*
 * Holds a list of logical points that a WHIP reader fills from one of three encodings: compact
 * 16-bit binary, full 32-bit binary, or text. After the two binary reads, the whole list is
 * remapped through the reader's transform. TransformPoints applies a matrix to the points in
 * place. Clone copies them into a new list, and the bounds are computed on first request and then
 * cached.
 */
namespace ZenviNor.FileFormats.Dwf.Whip.Objects.Drawable;

using System.Collections.Generic;
using System.Runtime.InteropServices;

[ComVisible(false)]
public class DwfWhipPointSet : DwfWhipDrawable
{
    /// <summary>
    /// Shared with subclasses. Every Read method appends to this list rather than replacing it.
    /// </summary>
    protected List<DwfWhipLogicalPoint> points = new List<DwfWhipLogicalPoint>(2);

    /// <summary>
    /// Returns a new array on each call, so changes to the array do not reach the list.
    /// </summary>
    public DwfWhipLogicalPoint[] Points => points.ToArray();
        
    public bool IsTransformed { get; protected set; }

    internal override IDwfDrawableVisitor CreateRecordData()
    {
        return null;
    }

    internal virtual void RemapPoints(IWhipDataReader reader)
    {
        // Each point currently held is remapped, not only the ones just read. Calling this again
        // transforms them a second time.
        DwfWhipLogicalPoint[] lps = points.ToArray();
        points.Clear();
        foreach (DwfWhipLogicalPoint p in lps)
        {
            points.Add(reader.TransformPoint(p));
        }
    }

    internal override void ApplyTransform(IWhipDataReader reader, Matrix43 transform)
    {
        base.ApplyTransform(reader, transform);
        this.TransformPoints(transform);
    }

    internal override void TransformPoints(Matrix43 transform)
    {
        base.TransformPoints(transform);
        if (transform == null)
        {
            return;
        }

        for (int i = 0; i < points.Count; i++)
        {
            points[i] = transform.Transform(points[i]);
        }
    }

    internal virtual void ReadCompactPoints(IWhipDataReader reader)
    {
        // When the list already holds points, the count is 0. Nothing new is read, but the
        // existing points are still remapped.
        int pointCount = ReadPointCount(reader);
        foreach (DwfWhipLogicalPoint p in reader.ReadPoints(pointCount, 16))
        {
            points.Add(p);
        }

        RemapPoints(reader);
        IsMaterialized = true;
    }


    internal int ReadPointCount(IWhipDataReader reader)
    {
        int pointCount = 0;
        if (points.Count == 0)
        {
            byte[] buf = reader.ReadBytes(1);
            // A nonzero first byte is the count itself, from 1 to 255. A zero byte means two more
            // bytes follow and are added to 256. For example, if those bytes give 10, the count is
            // 266.
            if (buf[0] != 0)
            {
                pointCount = buf[0];
            }

            if (pointCount == 0)
            {
                buf = reader.ReadBytes(2);
                pointCount = 256 + ByteConverter3.ReadVariableInt(buf, true);
            }
        }

        return pointCount;
    }

    internal virtual void ReadFullPoints(IWhipDataReader reader)
    {
        // If points are already held, their number is used as the count of points to read next.
        // Otherwise the count comes from ReadFlags.
        int pointCount = points.Count;
        if (pointCount == 0)
        {
            pointCount = reader.ReadFlags();
        }

        foreach (DwfWhipLogicalPoint p in reader.ReadPoints(pointCount, 32))
        {
            points.Add(p);
        }

        RemapPoints(reader);
        IsMaterialized = true;
    }

    /// <summary>
    /// Unlike the two binary reads, text points are not remapped through the reader's transform.
    /// </summary>
    internal virtual void ReadSimplePoints(IWhipDataReader reader)
    {
        int pointCount = points.Count;
        if (pointCount == 0)
        {
            pointCount = reader.ReadId();
        }

        for (int i = 0; i < pointCount; i++)
        {
            DwfWhipLogicalPoint p = reader.ReadPoint();
            points.Add(p);
        }

        IsMaterialized = true;
    }

    internal override DwfWhipDrawable Clone()
    {
        DwfWhipPointSet drawable = new DwfWhipPointSet();
        this.FillClone(drawable);
        return drawable;
    }

    protected override void FillClone(DwfWhipDrawable clone)
    {
        base.FillClone(clone);
        if (clone is not DwfWhipPointSet drawable)
        {
            return;
        }

        // The clone gets its own list filled from the Points array, so adding to or removing from
        // either list does not affect the other.
        drawable.points.AddRange(Points);
        drawable.IsTransformed = IsTransformed;
    }

    /// <summary>
    /// Only sets the flag. The points themselves are not changed.
    /// </summary>
    public virtual void Transform(DwfWhipTransform transform)
    {
        IsTransformed = true;
    }

    public override ZenviNor.FileFormats.Cad.CadObjects.Cad3DPoint MinPoint
    {
        get
        {
            // Computed once on first access and kept in the base fields. Later changes to the
            // points do not refresh it.
            if (minPoint == null)
            {
                DetectBoundingBox();
            }

            return minPoint;
        }
    }

    public override ZenviNor.FileFormats.Cad.CadObjects.Cad3DPoint MaxPoint
    {
        get
        {
            if (maxPoint == null)
            {
                DetectBoundingBox();
            }

            return maxPoint;
        }
    }

    private void DetectBoundingBox()
    {
        // The box starts inverted at the float extremes. With no points, min stays at
        // float.MaxValue and max at float.MinValue. Z is always 0, so a non-empty set has both Z
        // bounds at 0. For example, points (1,4) and (3,2) give min (1,2,0) and max (3,4,0).
        minPoint = new ZenviNor.FileFormats.Cad.CadObjects.Cad3DPoint(float.MaxValue, float.MaxValue, float.MaxValue);
        maxPoint = new ZenviNor.FileFormats.Cad.CadObjects.Cad3DPoint(float.MinValue, float.MinValue, float.MinValue);

        float x;
        float y;
        float z;
        foreach (DwfWhipLogicalPoint p in Points)
        {
            x = (float)p.X;
            y = (float)p.Y;
            z = (float)0;

            if (x < minPoint.X)
                minPoint.X = x;
            if (y < minPoint.Y)
                minPoint.Y = y;
            if (z < minPoint.Z)
                minPoint.Z = z;

            if (x > maxPoint.X)
                maxPoint.X = x;
            if (y > maxPoint.Y)
                maxPoint.Y = y;
            if (z > maxPoint.Z)
                maxPoint.Z = z;
        }
    }
}
