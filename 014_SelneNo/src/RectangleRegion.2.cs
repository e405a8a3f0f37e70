using System;
using System.Collections.Generic;
using SelneNo;

/// <summary>
/// Represents a region made of non-overlapping rectangles
/// </summary>
internal sealed class RectangleRegion : IEnumerable<SelneNo.Point> {
    private List<SelneNo.Rectangle> _rectangles;

    ///<summary>
    ///Initializes a new empty instance of the RectangleRegion class.
    ///</summary>
    public RectangleRegion()
    {
        this._rectangles = new List<SelneNo.Rectangle>();
    }
    /// <summary>
    /// Initializes a new instance of the RectangleRegion class that holds
    /// a single rectangle.
    /// </summary>
    /// <param name="rectangle">The initial rectangle.</param>
    public RectangleRegion(Rectangle rectangle)
    {
        this._rectangles = new List<SelneNo.Rectangle>() { rectangle };
    }

    /// <summary>
    /// Gets the rectangles
    /// </summary>
    /// <returns>The rectangles as an array</returns>
    public global::SelneNo.Rectangle[] ToRectangleArray()
    {
        return this._rectangles.ToArray();
    }

    /// <summary>
    /// Creates an enumerator over the points of the region
    /// </summary>
    /// <returns>The point enumerator</returns>
    public IPointEnumerator CreateEnumerator()
    {
        return new PointEnumerator(new List<Rectangle>(this._rectangles).GetEnumerator());
    }

    public IEnumerator<SelneNo.Point> GetEnumerator()
    {
        return this.CreateEnumerator();
    }

    System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
    {
        return this.GetEnumerator();
    }

    /// <summary>
    /// Adds rectangle to the region
    /// </summary>
    /// <param name="rectangle">Rectangle to add</param>
    /// <returns>Region after adding the rectangle</returns>
    public RectangleRegion Include(SelneNo.Rectangle rectangle)
    {
        rectangle.Normalize();
        List<Rectangle> returnValue = new List<Rectangle>();
        foreach(Rectangle rect in this._rectangles)
        {
            if(rect.IntersectsWith(rectangle))
            {
                if(rect.Contains(rectangle))
                {
                    return this;
                }
                else if(!rectangle.Contains(rect))
                {
                    returnValue.AddRange(RectangleRegion.SplitRectangles(rect, rectangle));
                }
            }
            else
            {
                returnValue.Add(rect);
            }
        }
        returnValue.Add(rectangle);
        this._rectangles = returnValue;
        return this;
    }

    /// <summary>
    /// Removes rectangle from the region
    /// </summary>
    /// <param name="rectangle">Rectangle to remove</param>
    /// <returns>Region after removing the rectangle</returns>
    public RectangleRegion Exclude(SelneNo.Rectangle rectangle)
    {
        rectangle.Normalize();
        List<SelneNo.Rectangle> returnValue = new List<Rectangle>();
        foreach(Rectangle rect in this._rectangles)
        {
            if(rect.IntersectsWith(rectangle))
            {
                if(!rectangle.Contains(rect))
                {
                    returnValue.AddRange(RectangleRegion.SplitRectangles(rect, rectangle));
                }
            }
            else
            {
                returnValue.Add(rect);
            }
        }
        this._rectangles = returnValue;
        return this;
    }

    /// <summary>
    /// Determine whether the region contains the pixel
    /// </summary>
    /// <param name="x">X coordinate of the pixel to check</param>
    /// <param name="y">Y coordinate of the pixel to check</param>
    /// <returns>True if any rectangle contains the pixel</returns>
    public bool Contains(int x, int y)
    {
        foreach (Rectangle rectangle in this._rectangles)
        {
            if (rectangle.Contains(x, y))
            {
                return true;
            }
        }
        return false;
    }

    public bool Contains(SelneNo.Point point)
    {
        return this.Contains(point.X, point.Y);
    }

    /// <summary>
    /// Splits the rectangle into the parts lying outside of the other rectangle
    /// </summary>
    /// <param name="rect">The rectangle to split</param>
    /// <param name="splitBy">The rectangle to split by</param>
    private static List<Rectangle> SplitRectangles(Rectangle rect, Rectangle splitBy)
    {
        List<Rectangle> returnValue = new List<Rectangle>();
        foreach(Rectangle rectangle in RectangleRegion.GetSegments(rect, splitBy))
        {
            rectangle.Normalize();
            if(rect.Contains(rectangle))
            {
                if(rectangle.Width >0 && rectangle.Height >0)
                    returnValue.Add(rectangle);
            }
            else if (rect.IntersectsWith(rectangle))
            {
                Rectangle intersect = Rectangle.Intersect(rect, rectangle);
                if(intersect.Width >0 && intersect.Height >0)
                    returnValue.Add(intersect);
            }
        }
        return returnValue;
    }

    /// <summary>
    /// Gets the segments resulting from two rectangles intersection
    /// </summary>
    /// <param name="rect">The rectangle to split</param>
    /// <param name="splitBy">The rectangle to split by</param>
    /// <returns>The eight surrounding segments</returns>
    private static Rectangle[] GetSegments(Rectangle rect, Rectangle splitBy)
    {
        return new Rectangle[]{
                                  new Rectangle(rect.X, rect.Y, splitBy.X - rect.X, splitBy.Y - rect.Y),
			                      new Rectangle(splitBy.X, rect.Y, splitBy.Width, splitBy.Y - rect.Y),
			                      new Rectangle(splitBy.Right, rect.Y, rect.Right - splitBy.Right, splitBy.Y - rect.Y),
			                      new Rectangle(splitBy.Right, splitBy.Y, rect.Right - splitBy.Right, splitBy.Height),
			                      new Rectangle(splitBy.Right, splitBy.Bottom, rect.Right - splitBy.Right, rect.Bottom - splitBy.Bottom),
			                      new Rectangle(splitBy.X, splitBy.Bottom, splitBy.Width, rect.Bottom - splitBy.Bottom),
			                      new Rectangle(rect.X, splitBy.Bottom, splitBy.X - rect.X, rect.Bottom - splitBy.Bottom),
			                      new Rectangle(rect.X, splitBy.Y, splitBy.X - rect.X, splitBy.Height)
                              };
    }
}
