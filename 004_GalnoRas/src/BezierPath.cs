/*
 * Stores curve segments as rows of three points in the underlying grid, written and read through
 * column indices 0, 1 and 2. Segments are measured as quadratic curves: each segment's length
 * comes from its three points, and the total is the sum over all rows.
 */
using System.Drawing;

/// <summary>
/// Represents a list of curve segments, each stored as three points.
/// </summary>
[CodecMarker]
internal sealed class BezierPath : PixelGrid
{
    public void CopySegment(BezierPath points, int indx)
    {
        this.AddSegment(points.GetFirstPoint(indx), points.GetSecondPoint(indx), points.GetThirdPoint(indx));
    }

    /// <summary>
    /// The points must be appended in this order, because the getters read them back as columns 0,
    /// 1 and 2 of a row.
    /// </summary>
    public void AddSegment(PointF first, PointF second, PointF third)
    {
        this.Append(first);
        this.Append(second);
        this.Append(third);
    }

    public void SetSegment(int indx, PointF first, PointF second, PointF third)
    {
        // An index equal to the current row count appends a new segment, so callers can fill the
        // path in order using SetSegment alone.
        if (indx == this.GetRowCount())
        {
            AddSegment(first, second, third);
            return;
        }

        this.SetAt(indx, 0, first);
        this.SetAt(indx, 1, second);
        this.SetAt(indx, 2, third);
    }

    public void SetFirstPoint(int indx, PointF point)
    {
        this.SetAt(indx, 0, point);
    }

    public void SetSecondPoint(int indx, PointF point)
    {
        this.SetAt(indx, 1, point);
    }

    public void SetThirdPoint(int indx, PointF point)
    {
        this.SetAt(indx, 2, point);
    }

    public PointF GetFirstPoint(int indx)
    {
        return this.GetAt(indx, 0);
    }

    public PointF GetSecondPoint(int indx)
    {
        return this.GetAt(indx, 1);
    }

    public PointF GetThirdPoint(int indx)
    {
        return this.GetAt(indx, 2);
    }

    public float GetSegmentMeasure(int indx)
    {
        PointF first = GetFirstPoint(indx);
        return CurveMath.QuadraticLength(first, GetSecondPoint(indx), GetThirdPoint(indx));
    }

    public float GetTotalMeasure()
    {
        float sum = 0f;
        // An empty path yields 0.
        for (int indx = 0; indx < this.GetRowCount(); ++indx)
        {
            sum += GetSegmentMeasure(indx);
        }

        return sum;
    }
}
