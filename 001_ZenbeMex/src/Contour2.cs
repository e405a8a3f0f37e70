/*
 * Editable polygon outline: an ordered list of PointSegment vertices whose order sets the winding,
 * built from point arrays or from a rectangle's four corners. Vertices can be added, replaced,
 * removed, rotated and transformed in place, and are read back as float or integer point arrays.
 * Containment uses an even-odd crossing test on those points, and the IndexOfMin/Max helpers pick
 * extreme vertices by X or Y.
 */
using System;
using System.Collections.Generic;
using System.Drawing;

internal sealed class Contour2
{
    private readonly List<PointSegment> points;

    internal Contour2() : this(new PointF[0])
    {
    }

    internal Contour2(float width, float height) : this(new RectangleF(0f, 0f, width, height))
    {
    }

    /// <summary>
    /// Corners run top-left, top-right, bottom-right, bottom-left.
    /// </summary>
    internal Contour2(RectangleF rectangle) : this(new PointF[]
        {
            new PointF(rectangle.Left, rectangle.Top),
            new PointF(rectangle.Right, rectangle.Top),
            new PointF(rectangle.Right, rectangle.Bottom),
            new PointF(rectangle.Left, rectangle.Bottom)
        })
    {
    }

    /// <summary>
    /// A null array throws; otherwise each PointF is wrapped in its own new PointSegment.
    /// </summary>
    internal Contour2(PointF[] path)
    {
        if (path == null)
        {
            throw new ArgumentNullException(StringTable2.Lookup(-2076760564));
        }

        points = new List<PointSegment>(path.Length);
        for (int i = 0; i < path.Length; i++)
        {
            PointSegment value = new PointSegment(path[i]);
            Add(value);
        }
    }

    internal Contour2(PointF[] path, bool reverse) : this(path)
    {
        EnsureOrientation(reverse);
    }

    /// <summary>
    /// Reverses the list whenever IsClockwise() disagrees with reverse; orientation is recomputed
    /// from the current points on every call.
    /// </summary>
    internal void EnsureOrientation(bool reverse)
    {
        if (IsClockwise() != reverse)
        {
            points.Reverse();
        }
    }

    internal void AddRange(PointList2 path)
    {
        for (int count = 0; count < path.Count(); count++)
        {
            Add(path[count]);
        }
    }

    internal void InsertRange(int index, IList<PointSegment> path)
    {
        points.InsertRange(index, path);
    }

    internal void Add(PointF point)
    {
        Add(new PointSegment(point));
    }

    internal void Add(PointSegment item)
    {
        points.Add(item);
    }

    /// <summary>
    /// An index equal to Count() is rejected, so this cannot append; use Add to insert at the end.
    /// </summary>
    internal void Insert(int index, PointSegment item)
    {
        if (0 > index || index >= Count())
        {
            throw new ArgumentOutOfRangeException(StringTable2.Lookup(-2076760519));
        }

        points.Insert(index, item);
    }

    internal void RemoveAt(int index)
    {
        if (0 > index || index >= Count())
        {
            throw new ArgumentOutOfRangeException(StringTable2.Lookup(-2076760522));
        }

        points.RemoveAt(index);
    }

    internal int IndexOf(PointSegment point)
    {
        return points.IndexOf(point);
    }

    /// <summary>
    /// Returns a new list of the same segment objects, starting at start and wrapping around: with
    /// 4 points and start 2 the order is 2, 3, 0, 1. A negative start gives negative indexes, which
    /// the indexer rejects.
    /// </summary>
    internal IList<PointSegment> GetRotated(int start)
    {
        List<PointSegment> path = new List<PointSegment>(Count());
        for (int i = 0; i < Count(); i++)
        {
            path.Add(this[WrapIndex(start + i)]);
        }

        return path;
    }

    /// <summary>
    /// Plain modulo, so it wraps only non-negative indexes and divides by zero on an empty contour.
    /// </summary>
    internal int WrapIndex(int index)
    {
        return index % Count();
    }

    internal PointF[] ToPointFArray()
    {
        PointF[] array = new PointF[points.Count];
        for (int i = 0; i < points.Count; i++)
        {
            PointF point = points[i].GetLocation();
            array[i] = new PointF(point.X, point.Y);
        }

        return array;
    }

    /// <summary>
    /// Each location is converted through UnitConverter.dpqs rather than a direct cast.
    /// </summary>
    internal Point[] ToPointArray()
    {
        Point[] array = new Point[points.Count];
        for (int i = 0; i < points.Count; i++)
        {
            PointF point = points[i].GetLocation();
            array[i] = UnitConverter.dpqs(point);
        }

        return array;
    }

    /// <summary>
    /// A null matrix, or one for which elga() is true, leaves the points unchanged; otherwise each
    /// segment's location is overwritten in place.
    /// </summary>
    internal void Transform(TransformMatrix matrix)
    {
        if (matrix == null || matrix.elga())
        {
            return;
        }

        foreach (PointSegment current in points)
        {
            current.SetLocation(matrix.elfp(current.GetLocation()));
        }
    }

    internal void Scale(float scaleX, float scaleY)
    {
        Transform(new TransformMatrix(scaleX, 0f, 0f, scaleY, 0f, 0f));
    }

    /// <summary>
    /// Builds a fresh array of the current locations on every call.
    /// </summary>
    internal bool Contains(PointF point)
    {
        return Contour2.IsInsidePolygon(ToPointFArray(), point);
    }

    internal void SetAllSimple()
    {
        foreach (PointSegment current in points)
        {
            current.SetStyle(VertexKind.Simple);
        }
    }

    internal bool AllOfType(VertexKind type)
    {
        foreach (PointSegment current in points)
        {
            if (current.GetStyle() != type)
            {
                return false;
            }
        }

        return true;
    }

    /// <summary>
    /// Even-odd rule. It walks each edge from the previous vertex (starting with the last) to the
    /// current one, and flips the result when the edge straddles point.X and lies at greater Y than
    /// the point there. The half-open X test counts a shared vertex only once, and ordering the
    /// edge ends by X lets the cross-multiplied comparison avoid division. Fewer than three points
    /// give false. For the square (0,0),(10,0),(10,10),(0,10) and the point (5,5), only the edge
    /// from (10,10) to (0,10) flips the result, so it returns true.
    /// </summary>
    internal static bool IsInsidePolygon(PointF[] points, PointF point)
    {
        bool result = false;
        if (points.Length < 3)
        {
            return false;
        }

        PointF pointF = new PointF(points[points.Length - 1].X, points[points.Length - 1].Y);
        for (int i = 0; i < points.Length; i++)
        {
            PointF pointF2 = new PointF(points[i].X, points[i].Y);
            PointF pointF3;
            PointF pointF4;
            if (pointF2.X > pointF.X)
            {
                pointF3 = pointF;
                pointF4 = pointF2;
            }
            else
            {
                pointF3 = pointF2;
                pointF4 = pointF;
            }

            if ((pointF2.X < point.X) == (point.X <= pointF.X) && (point.Y - pointF3.Y) * (pointF4.X - pointF3.X) < (pointF4.Y - pointF3.Y) * (point.X - pointF3.X))
            {
                result = !result;
            }

            pointF = pointF2;
        }

        return result;
    }

    /// <summary>
    /// Rebuilds from locations only, so the copy gets new PointSegment objects that carry nothing
    /// but their positions.
    /// </summary>
    internal Contour2 Clone()
    {
        return new Contour2(ToPointFArray());
    }

    internal int Count()
    {
        return points.Count;
    }

    internal PointSegment this[int index]
    {
        get
        {
            if (0 > index || index >= Count())
            {
                throw new ArgumentOutOfRangeException(StringTable2.Lookup(-2076760541));
            }

            return points[index];
        }
        set
        {
            if (0 > index || index >= Count())
            {
                throw new ArgumentOutOfRangeException(StringTable2.Lookup(-2076760488));
            }

            points[index] = value;
        }
    }

    /// <summary>
    /// Orientation is decided by GeometryHelper3.evjd on a snapshot of the locations.
    /// </summary>
    internal bool IsClockwise()
    {
        return GeometryHelper3.evjd(ToPointFArray());
    }

    /// <summary>
    /// A tie on X goes to the smaller Y; the other three keep the first index that reaches their
    /// extreme. On an empty contour all four return 0.
    /// </summary>
    internal int IndexOfMinX()
    {
        int num = 0;
        float num2 = 3.40282347E+38f;
        float num3 = 3.40282347E+38f;
        for (int i = 0; i < Count(); i++)
        {
            PointF point = this[i].GetLocation();
            if (point.X < num2 || (point.X == num2 && point.Y < num3))
            {
                num2 = point.X;
                num3 = point.Y;
                num = i;
            }
        }

        return num;
    }

    internal int IndexOfMaxX()
    {
        int result = 0;
        float num = -3.40282347E+38f;
        for (int i = 0; i < Count(); i++)
        {
            PointF point = this[i].GetLocation();
            if (point.X > num)
            {
                num = point.X;
                result = i;
            }
        }

        return result;
    }

    internal int IndexOfMinY()
    {
        int result = 0;
        float num = 3.40282347E+38f;
        for (int i = 0; i < Count(); i++)
        {
            PointF point = this[i].GetLocation();
            if (point.Y < num)
            {
                num = point.Y;
                result = i;
            }
        }

        return result;
    }

    internal int IndexOfMaxY()
    {
        int result = 0;
        float num = -3.40282347E+38f;
        for (int i = 0; i < Count(); i++)
        {
            PointF point = this[i].GetLocation();
            if (point.Y > num)
            {
                num = point.Y;
                result = i;
            }
        }

        return result;
    }
}
