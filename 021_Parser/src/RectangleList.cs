using GalnoRas.Parser.Data;
using System;
using System.Collections.Generic;

/// <summary>
/// Holds column rectangles for a span of rows, sorted left to right, together with one rectangle
/// that covers them all.
/// </summary>
internal sealed class RectangleList
{
    /// <summary>
    /// The columns.
    /// </summary>
    private readonly List<Rectangle> columns;

    /// <summary>
    /// The rows border.
    /// </summary>
    private readonly Rectangle rectangle;

    private readonly int startRow;

    private readonly int endRow;

    /// <summary>
    /// Initializes a new instance of the <see cref="RectangleList"/> class.
    /// </summary>
    /// <param name="startRow">The start row.</param>
    /// <param name="endRow">The end row.</param>
    /// <param name="columns">The columns.</param>
    /// <exception cref="T:System.ArgumentNullException">columns</exception>
    /// <exception cref="T:System.ArgumentException">The columns collection must not be empty.</exception>
    /// <exception cref="T:System.ArgumentOutOfRangeException">End row is less than one.</exception>
    public RectangleList(int startRow, int endRow, IEnumerable<Rectangle> columns)
    {
        // The end row must be 1 or more; the start row is not checked.
        if (endRow < 1)
        {
            throw new ArgumentOutOfRangeException(ResourceStrings.GetString(844074344));
        }

        if (columns == null)
        {
            throw new ArgumentNullException(ResourceStrings.GetString(844074269));
        }

        this.startRow = startRow;
        this.endRow = endRow;

        // Copies the input first, so later changes to the caller's collection have no effect.
        this.columns = new List<Rectangle>(columns);
        this.columns.Sort(SortByLeft);
        // The emptiness check happens after the copy, which is what lets an enumerable that can
        // only be read once work here.
        if (this.columns.Count == 0)
        {
            throw new ArgumentException(ResourceStrings.GetString(844074246));
        }

        this.rectangle = CalculateRowsRect();
    }

    /// <summary>
    /// Gets the end row.
    /// </summary>
    /// <value>
    /// The end.
    /// </value>
    public int GetEndRow()
    {
        return this.endRow;
    }

    /// <summary>
    /// Gets the start row.
    /// </summary>
    /// <value>
    /// The start.
    /// </value>
    public int GetStartRow()
    {
        return this.startRow;
    }

    /// <summary>
    /// Gets the count of columns.
    /// </summary>
    /// <returns>The count of columns.</returns>
    public int GetColumnCount()
    {
        return this.columns.Count;
    }

    /// <summary>
    /// Gets the <see cref="GalnoRas.Parser.Data.Rectangle"/> at the specified index.
    /// </summary>
    /// <value>
    /// The rectangle.
    /// </value>
    public Rectangle this[int index] => columns[index];

    /// <summary>
    /// Gets the rows rectangle.
    /// </summary>
    /// <returns>The row border.</returns>
    public Rectangle GetRectangle()
    {
        return this.rectangle;
    }

    /// <summary>
    /// Calculates the minimum top and maximum bottom of rows.
    /// </summary>
    /// <returns>Common rows rectangle.</returns>
    private Rectangle CalculateRowsRect()
    {
        // Takes the smallest left and top and the largest right and bottom edges. Columns at (0,0) 2 by
        // 5 and (3,1) 1 by 7 give (0,0) 4 by 8. The result reaches the rightmost and bottom
        // edges.
        double? left = null;
        double? top = null;
        double? width = null;
        double? height = null;
        foreach (Rectangle column in this.columns)
        {
            if (left == null || left > column.Left)
            {
                left = column.Left;
            }

            if (top == null || top > column.Top)
            {
                top = column.Top;
            }

            if (width == null || width < column.Right)
            {
                width = column.Right;
            }

            if (height == null || height < column.Bottom)
            {
                height = column.Bottom;
            }
        }

        // The constructor already rejects an empty list, so this only guards against an empty
        // column set.
        if (left == null)
        {
            throw new InvalidOperationException();
        }

        return new Rectangle(new Point(left.Value, top.Value), new Size(width.Value - left.Value, height.Value - top.Value));
    }

    /// <summary>
    /// Comparer for the left-to-right sort of the columns.
    /// </summary>
    private static int SortByLeft(Rectangle info1, Rectangle info2)
    {
        return info1.Left.CompareTo(info2.Left);
    }
}
