/*
 * Holds a bounding rectangle and a list of points, starting from an empty rectangle and an empty
 * list; width, height and point count are read through the current bounds and list.
 */
using SelneNo;
using System.Collections.Generic;

internal sealed class BoundaryData
{
    private SelneNo.Rectangle bounds;
    private List<Point> points;
    public BoundaryData()
    {
        this.SetBounds(SelneNo.Rectangle.Empty);
        this.SetPoints(new List<Point>());
    }
    
    public SelneNo.Rectangle GetBounds()
    {
        return this.bounds;
    }
    
    public void SetBounds(SelneNo.Rectangle value)
    {
        bounds = value;
    }
    
    public List<Point> GetPoints()
    {
        return this.points;
    }
    
    /// <summary>
    /// Stores the caller's list itself, so later changes made to that list show through GetPoints
    /// and GetPointCount.
    /// </summary>
    public void SetPoints(List<Point> value)
    {
        points = value;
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
