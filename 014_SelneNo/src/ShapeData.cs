using System;
using System.Collections.Generic;

/// <summary>
/// Holds one shape's points with its drawing attributes; bounds are derived from the points on
/// demand.
/// </summary>
[Tag]
internal sealed class ShapeData
{
    private bool isClosed;
    private bool boundsComputed;

    private PointD3 minPoint;
    private PointD3 maxPoint;

    private List<PointD3> points;

    private bool isHidden;
    private bool isLocked;
    private BlurParameters[] segments;
    private TextShape2 style;
    private float width;
    private int selectedIndex = -1;

    /// <summary>
    /// Points stay null when the batch has no tiles; the closed flag comes from the batch, not from
    /// the points.
    /// </summary>
    public ShapeData(TileBatch batch)
    {
        isClosed = batch.IsDirty();

        if (batch.Tiles() != null)
        {
            SetPoints(new List<PointD3>((IEnumerable<PointD3>)batch.Tiles()));
        }

        SetStyle(batch.Material());
        SetWidth(batch.Opacity());
    }

    public List<PointD3> GetPoints()
    {
        return points;
    }

    public void SetPoints(List<PointD3> _)
    {
        points = _;
        boundsComputed = false;
    }

    public bool GetIsHidden()
    {
        return isHidden;
    }

    public void SetIsHidden(bool _)
    {
        isHidden = _;
    }

    public bool GetIsLocked()
    {
        return isLocked;
    }

    public void SetIsLocked(bool _)
    {
        isLocked = _;
    }

    public BlurParameters[] GetSegments()
    {
        return segments;
    }

    public void SetSegments(BlurParameters[] _)
    {
        segments = _;
    }

    public bool GetIsClosed()
    {
        return isClosed;
    }

    /// <summary>
    /// Bounds are computed on the first request and cached; later calls return the cached values.
    /// </summary>
    public PointD3 GetMinPoint()
    {
        if (!boundsComputed)
        {
            ComputeBounds();
        }

        return minPoint;
    }

    public PointD3 GetMaxPoint()
    {
        if (!boundsComputed)
        {
            ComputeBounds();
        }

        return maxPoint;
    }

    public int GetSelectedIndex()
    {
        return selectedIndex;
    }

    public void SetSelectedIndex(int _)
    {
        selectedIndex = _;
    }

    public TextShape2 GetStyle()
    {
        return style;
    }

    public void SetStyle(TextShape2 _)
    {
        style = _;
    }

    public float GetWidth()
    {
        return width;
    }

    public void SetWidth(float _)
    {
        width = _;
    }

    /// <summary>
    /// Fewer than two points count as closed; otherwise the first and last points must be equal.
    /// </summary>
    public bool IsClosedLoop()
    {
        if (GetPoints() == null || GetPoints().Count < 2)
        {
            return true;
        }

        return GetPoints()[0].Equals(GetPoints()[GetPoints().Count - 1]);
    }

    /// <summary>
    /// Scans every point for the smallest and largest ayxc and ayxe; for (1,5) and (3,2) that gives
    /// min (1,2) and max (3,5). An empty list yields two default points.
    /// </summary>
    private void ComputeBounds()
    {
        if (GetPoints() != null && GetPoints().Count > 0)
        {
            double left = GetPoints()[0].ayxc();
            double top = GetPoints()[0].ayxe();
            double right = GetPoints()[0].ayxc();
            double bottom = GetPoints()[0].ayxe();

            for (int i = 1; i < GetPoints().Count; i++)
            {
                if (GetPoints()[i].ayxc() < left)
                {
                    left = GetPoints()[i].ayxc();
                }

                if (GetPoints()[i].ayxc() > right)
                {
                    right = GetPoints()[i].ayxc();
                }

                if (GetPoints()[i].ayxe() < top)
                {
                    top = GetPoints()[i].ayxe();
                }

                if (GetPoints()[i].ayxe() > bottom)
                {
                    bottom = GetPoints()[i].ayxe();
                }
            }

            minPoint = new PointD3(left, top);
            maxPoint = new PointD3(right, bottom);
        }
        else
        {
            minPoint = new PointD3();
            maxPoint = new PointD3();
        }

        boundsComputed = true;
    }
}
