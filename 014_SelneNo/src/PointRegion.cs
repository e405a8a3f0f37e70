/*
 * Holds a rectangle and a list of points, starting with Rectangle.Empty and a new empty list.
 * Width, height and point count read through the getters, so they follow whatever bounds and list
 * were set last; a null list makes GetPointCount throw.
 */
using System.Collections.Generic;
using SelneNo;

internal sealed class PointRegion
{
    private Rectangle _bounds;
    private List<Point> _points;

    public PointRegion()
    {
        SetBounds(Rectangle.Empty);
        SetPoints(new List<Point>());
    }

    public Rectangle GetBounds()
    {
        return _bounds;
    }

    public void SetBounds(Rectangle bounds)
    {
        _bounds = bounds;
    }

    public List<Point> GetPoints()
    {
        return _points;
    }

    public void SetPoints(List<Point> points)
    {
        _points = points;
    }

    public int GetWidth()
    {
        return GetBounds().Width;
    }

    public int GetHeight()
    {
        return GetBounds().Height;
    }

    public int GetPointCount()
    {
        return GetPoints().Count;
    }
}
