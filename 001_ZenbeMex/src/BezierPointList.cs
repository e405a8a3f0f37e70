/*
 * Stores entries of three PointF each on top of PointSetBase, which is built with a group size of
 * 3, and addresses each point by entry index and a slot of 0, 1 or 2.
 */
using System.Drawing;

internal sealed class BezierPointList : PointSetBase
{
    public BezierPointList()
        : base(3)
    {
    }

    public BezierPointList(int capacity)
        : base(capacity, 3)
    {
    }

    /// <summary>
    /// Appends a copy of the source entry's three points as a new entry here; it does not overwrite
    /// an existing entry.
    /// </summary>
    public void CopyFrom(BezierPointList source, int index)
    {
        this.SetVertices(source.GetFirstPoint(index), source.GetSecondPoint(index), source.GetThirdPoint(index));
    }

    public void SetVertices(PointF first, PointF second, PointF third)
    {
        this.AddPoint(first);
        this.AddPoint(second);
        this.AddPoint(third);
    }

    /// <summary>
    /// An index equal to the current count appends a new entry; any other index overwrites the
    /// three points of the existing entry at that index.
    /// </summary>
    public void SetVerticesAt(int index, PointF first, PointF second, PointF third)
    {
        if (index == this.GetCount())
        {
            this.SetVertices(first, second, third);
            return;
        }

        this.SetPoint(index, 0, first);
        this.SetPoint(index, 1, second);
        this.SetPoint(index, 2, third);
    }

    public void SetFirstPoint(int index, PointF point)
    {
        this.SetPoint(index, 0, point);
    }

    public void SetSecondPoint(int index, PointF point)
    {
        this.SetPoint(index, 1, point);
    }

    public void SetThirdPoint(int index, PointF point)
    {
        this.SetPoint(index, 2, point);
    }

    public PointF GetFirstPoint(int index)
    {
        return this.GetPoint(index, 0);
    }

    public PointF GetSecondPoint(int index)
    {
        return this.GetPoint(index, 1);
    }

    public PointF GetThirdPoint(int index)
    {
        return this.GetPoint(index, 2);
    }

    /// <summary>
    /// Returns GeometryMath.ArcLength of the entry's three points, passed in slot order 0, 1, 2.
    /// </summary>
    public float GetTriangleArea(int index)
    {
        return GeometryMath.ArcLength(this.GetFirstPoint(index), this.GetSecondPoint(index), this.GetThirdPoint(index));
    }

    /// <summary>
    /// Sums GetTriangleArea over every entry, so an empty list gives 0.
    /// </summary>
    public float GetTotalArea()
    {
        float total = 0f;

        for (int index = 0; index < this.GetCount(); index++)
        {
            total += this.GetTriangleArea(index);
        }

        return total;
    }
}
