/*
 * Describes a merged table cell by its row and column spans and the rectangles it covers, copied
 * and sorted by left edge. Its bounding box is computed once in the constructor. The getters and
 * indexer only read this fixed state.
 */
using System;
using System.Collections.Generic;
using GalnoRas.Parser.Data;

internal sealed class MergedCell
{
    private readonly List<Rectangle> rectangles;
    private readonly Rectangle boundingBox;
    private readonly int rowSpan;
    private readonly int columnSpan;

    public MergedCell(int rowSpan, int columnSpan, IEnumerable<Rectangle> rectangles)
    {
        if (columnSpan < 1)
        {
            throw new ArgumentOutOfRangeException("columnSpan");
        }

        if (rectangles == null)
        {
            throw new ArgumentNullException("rectangles");
        }

        this.rowSpan = rowSpan;
        this.columnSpan = columnSpan;
        // Copying the input keeps the cell apart from later changes to the caller's collection,
        // and sorting puts the indexer in left-to-right order.
        this.rectangles = new List<Rectangle>(rectangles);
        this.rectangles.Sort(CompareByLeft);

        // Emptiness is tested after copying, so the input is enumerated only once; an empty cell
        // throws ArgumentException.
        if (this.rectangles.Count == 0)
        {
            throw new ArgumentException("Cell can't be empty");
        }

        // The list is non-empty here, so the loop in CalculateBoundingBox always sets left and its
        // InvalidOperationException does not fire.
        boundingBox = CalculateBoundingBox();
    }

    public int GetRowSpan()
    {
        return rowSpan;
    }

    public int GetColumnSpan()
    {
        return columnSpan;
    }

    public int GetRectangleCount()
    {
        return rectangles.Count;
    }

    public Rectangle this[int index]
    {
        get { return rectangles[index]; }
    }

    public Rectangle GetBoundingBox()
    {
        return boundingBox;
    }

    /// <summary>
    /// List.Sort is not stable, so rectangles that share a Left value may end up in any order.
    /// </summary>
    private static int CompareByLeft(Rectangle first, Rectangle second)
    {
        return first.Left.CompareTo(second.Left);
    }

    /// <summary>
    /// Left and top are the smallest of any rectangle; width and height reach the largest right and
    /// bottom edge of any rectangle. Example: (0,0 10x5) and (20,0 5x8) give (0,0) with size 25x8.
    /// </summary>
    private Rectangle CalculateBoundingBox()
    {
        Rectangle current;
        double? left = null;  // left
        double? top = null;  // top
        double? right = null;  // right
        double? bottom = null;  // bottom

        foreach (var rectangle in rectangles)
        {
            current = rectangle; // current cell

            if (!left.HasValue || left > current.Left)
            {
                left = current.Left;
            }

            if (!top.HasValue || top > current.Top)
            {
                top = current.Top;
            }

            // Right and bottom edges are derived as Left + Width and Top + Height before they are
            // compared.
            if (!right.HasValue || right < current.Left + current.Size.Width)
            {
                right = current.Left + current.Size.Width;
            }

            if (!bottom.HasValue || bottom < current.Top + current.Size.Height)
            {
                bottom = current.Top + current.Size.Height;
            }
        }

        if (!left.HasValue)
        {
            throw new InvalidOperationException();
        }

        return new Rectangle(new Point(left.Value, top.Value), new Size(right.Value - left.Value, bottom.Value - top.Value));
    }
}
