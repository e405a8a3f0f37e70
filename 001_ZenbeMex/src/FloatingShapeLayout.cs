/*
 * Keeps frames for shapes in table cells, ordered by row and then column, and places them using
 * column widths from a TableGridLayout. AddShape and AddListLabel append frames, ArrangeLines
 * flows a cell's frames into lines, OffsetLines and ShiftWrapped move them down or into the next
 * row, and MeasureBottom and FindFloatingAt query them. SetShapes and SetContext must be called
 * first. Most lookups scan backward from the end and stop at the first frame before the requested
 * position, so they rely on that ordering.
 */
using System.Collections.Generic;
using ZenbeMex;
using ZenbeMex.Drawing;


internal sealed class FloatingShapeLayout
{
    /// <summary>
    /// Sort key is GetIndex, then GetOffset; ShiftWrapped rotates moved frames back into this
    /// order.
    /// </summary>
    private System.Collections.Generic.IList<ShapeFrame> shapes;

    private TableGridLayout context;

    /// <summary>
    /// Constructor.
    /// </summary>
    public FloatingShapeLayout()
    {
    }

    /// <summary>
    /// Adds a frame for the shape to the layout. A shape with a chart is replaced by its substitute when there is one.
    /// </summary>
    internal ShapeFrame AddShape(ShapeBase shape, CompositeNode container, int row, int column, int charOffset, double spacing)
    {
        // A chart shape that has a fallback is laid out as that fallback; otherwise the shape is
        // used as given.
        if (shape.NodeType == NodeType.Shape && ((Shape)shape).HasChart && shape.GetChartFallback() != null)
        {
            shape = shape.GetChartFallback();
        }

        ShapeFrame frame = new ShapeFrame(shape, row, column);
        // The same 0.75 gap recurs through this class; here a caller spacing of 5 becomes 5.75.
        frame.SetSpacing(0.75 + spacing);
        frame.SetContainer(container);

        GetShapes().Add(frame);
        // Frames without a container are measured; contained ones take the shape's own width and
        // height as bounds.
        if (!frame.HasContainer())
        {
            ShapeMeasurer.Measure(frame);
            return frame;
        }

        frame.SetBounds(new Extent4(shape.Width, shape.Height));
        return frame;
    }

    /// <summary>
    /// Adds a frame for the list label of the paragraph to the layout.
    /// </summary>
    internal ShapeFrame AddListLabel(Paragraph paragraph, int row, int column, double spacing, double margin)
    {
        Shape labelShape = paragraph.GetListLabelLayout().GetLabelShape();

        ShapeFrame frame = new ShapeFrame(labelShape, row, column);
        frame.SetIsVisible(true);
        frame.SetSpacing(0.75 + spacing);
        // Spacing is normalised before the margin is set, which may move the label into a later
        // column.
        WrapToColumn(frame);
        frame.SetMargin(0.75 + margin);

        Font font = paragraph.ListLabel.Font;
        // A 12pt font over a 24pt-high label shape gives scale 0.5, which MeasureBottom multiplies
        // into the height.
        frame.SetScale(font.Size / labelShape.SizeInPoints.Height);
        GetShapes().Add(frame);
        ShapeMeasurer.Measure(frame);

        return frame;
    }

    /// <summary>
    /// Arranges the frames of the given cell and returns the height they take.
    /// </summary>
    internal double ArrangeLines(int row, int column, int columnCount, double top, double limit)
    {
        // A NaN top is treated as 0 so the arithmetic below stays finite.
        if (double.IsNaN(top))
        {
            top = 0.0;
        }

        int start = FindFirstFrom(row, column);
        if (start < 0)
        {
            return 0.0;
        }

        int currentColumn = column;
        // left and right bound the cell: the widths of all columns before it, and through its last
        // spanned column.
        double left = GetContext().ColumnSpanWidth(0, currentColumn);
        double right = GetContext().ColumnSpanWidth(0, column + columnCount);
        // A limit left of the cell's right edge becomes -1, which the backing-off loop below
        // ignores because it needs a positive limit.
        if (limit < right)
        {
            limit = -1.0;
        }

        double currentTop = top + 0.75;
        bool placed = false;
        double lineHeight = 0.0;
        for (int i = start; i < GetShapes().Count; i++)
        {
            ShapeFrame frame = GetShapes()[i];
            // Only frames still at exactly this row and column are laid out; the first other frame
            // ends the pass.
            if (frame.GetIndex() != row || frame.GetOffset() != column)
            {
                break;
            }

            // Visible frames, and invisible ones with a container, keep their positions and do not
            // count toward line height.
            if (!IsSpecial(frame))
            {
                left += 0.75;
                // Wraps only after one frame is placed, so an oversized first frame stays on the
                // first line. With right 70, a width-30 frame ends at 30.75; a width-50 frame
                // would span 31.5 to 81.5, so it starts a new line.
                if (placed && left + frame.GetBounds().GetWidth() > right)
                {
                    currentColumn = frame.GetOffset();
                    left = GetContext().ColumnSpanWidth(0, currentColumn) + 0.75;
                    currentTop += lineHeight + 0.75;
                    lineHeight = 0.0;
                }

                double frameWidth = frame.GetBounds().GetWidth() + 0.75;
                // While the frame overruns the limit it moves left one column at a time; once it
                // fits with room, left snaps so its right edge meets the limit.
                while (currentColumn > 0 && limit > 0.0 && left + frameWidth > limit)
                {
                    currentColumn--;
                    left -= GetContext().ColumnSpanWidth(currentColumn, currentColumn + 1);
                    if (left + frameWidth < limit)
                    {
                        left = limit - frameWidth;
                    }
                }

                frame.SetOffset(currentColumn);
                // Spacing is stored relative to the chosen column's start, and WrapToColumn
                // carries any excess into later columns.
                frame.SetSpacing(left - GetContext().ColumnSpanWidth(0, currentColumn));
                WrapToColumn(frame);
                frame.SetMargin(currentTop);
                placed = true;
                if (frame.GetBounds().GetHeight() > lineHeight)
                {
                    lineHeight = frame.GetBounds().GetHeight();
                }

                currentColumn = frame.GetOffset();
                left += frame.GetBounds().GetWidth();
            }
        }

        if (!placed)
        {
            return 0.0;
        }

        // Top 10 with lines of height 20 and 15: second line starts at 31.5, so the result is 31.5
        // + 15 + 0.75 - 10 = 37.25.
        return currentTop + lineHeight + 0.75 - top;
    }

    /// <summary>
    /// Shifts the frames of the given cell so that the first one starts at the given height.
    /// </summary>
    internal void OffsetLines(int row, int column, int columnCount, double height)
    {
        // The gap is added so the first frame's margin ends at height + 0.75, the same offset
        // ArrangeLines uses.
        height += 0.75;
        int start = FindFirstFrom(row, column);
        if (start < 0)
        {
            return;
        }

        // Every frame of the cell moves by the same amount, keeping their spacing; a shift near
        // zero changes nothing.
        double shift = height - GetShapes()[start].GetMargin();
        if (MathUtil.IsNearZero(shift))
        {
            return;
        }

        for (int i = start; i < GetShapes().Count; i++)
        {
            ShapeFrame frame = GetShapes()[i];
            // Frames are accepted at any column from column up to column + columnCount - 1.
            if (frame.GetIndex() != row || frame.GetOffset() < column || frame.GetOffset() >= column + columnCount)
            {
                break;
            }

            frame.SetMargin(frame.GetMargin() + shift);
        }
    }

    /// <summary>
    /// Checks whether the last frame belongs to the given position.
    /// </summary>
    internal bool EndsAt(int row, int column)
    {
        int last = GetShapes().Count - 1;
        if (last >= 0 && GetShapes()[last].GetIndex() == row)
        {
            return GetShapes()[last].GetOffset() == column;
        }

        return false;
    }

    /// <summary>
    /// Calculates the lowest bottom of the frames at the given position.
    /// </summary>
    internal double MeasureBottom(int row, int column, int columnCount, bool skipSpecial)
    {
        double bottom = 0.0;
        for (int i = GetShapes().Count - 1; i >= 0; i--)
        {
            ShapeFrame frame = GetShapes()[i];
            // The scan stops at the first frame before this position and skips later ones, so only
            // frames exactly at (row, column) count.
            if (frame.GetIndex() < row || (frame.GetIndex() == row && frame.GetOffset() < column))
            {
                break;
            }

            if (frame.GetIndex() > row || (frame.GetIndex() == row && frame.GetOffset() > column) || (skipSpecial && IsSpecial(frame)))
            {
                continue;
            }

            // Margin 10, height 20 and scale 0.5 give a bottom of 20.75; no matching frame leaves
            // 0.
            double frameBottom = frame.GetMargin() + frame.GetBounds().GetHeight() * frame.GetScale() + 0.75;
            if (frameBottom > bottom)
            {
                bottom = frameBottom;
            }
        }

        return bottom;
    }

    /// <summary>
    /// Returns the last frame with a container at the given position, or null.
    /// </summary>
    internal ShapeFrame FindFloatingAt(int row, int column)
    {
        for (int i = GetShapes().Count - 1; i >= 0; i--)
        {
            ShapeFrame frame = GetShapes()[i];
            if (frame.GetIndex() < row || (frame.GetIndex() == row && frame.GetOffset() < column))
            {
                return null;
            }

            // With the check above, only frames exactly at (row, column) that have a container
            // match; the latest one in the list wins.
            if (frame.GetIndex() <= row && (frame.GetIndex() != row || frame.GetOffset() <= column) && frame.HasContainer())
            {
                return frame;
            }
        }

        return null;
    }

    /// <summary>
    /// Moves the frames of the given cell that lie below the given height to the next row.
    /// </summary>
    internal void ShiftWrapped(int row, int column, int columnCount, double height)
    {
        // A NaN height, or one close to 1.5, leaves every frame in place.
        if (double.IsNaN(height) || MathUtil.AreClose(height, 1.5))
        {
            return;
        }

        int first = -1;
        int count = 0;
        for (int i = GetShapes().Count - 1; i >= 0; i--)
        {
            ShapeFrame frame = GetShapes()[i];
            if (frame.GetIndex() < row || (frame.GetIndex() == row && frame.GetOffset() < column))
            {
                break;
            }

            // Frames in this row and span move to the next row with height taken off their margin;
            // the first one whose margin is below height ends the scan.
            if (frame.GetIndex() == row && frame.GetOffset() < column + columnCount)
            {
                if (frame.GetMargin() < height)
                {
                    break;
                }

                first = i;
                count++;
                frame.SetMargin(frame.GetMargin() - height);
                frame.SetIndex(frame.GetIndex() + 1);
            }
        }

        if (count == 0)
        {
            return;
        }

        // end becomes the first frame past row + 1's column span, or Count; the moved run must sit
        // just before it.
        int end = GetShapes().Count;
        for (int i = first + count; i < GetShapes().Count; i++)
        {
            ShapeFrame frame = GetShapes()[i];
            if (frame.GetIndex() != row + 1 || frame.GetOffset() < column || frame.GetOffset() >= column + columnCount)
            {
                if (frame.GetIndex() > row + 1 || (frame.GetIndex() == row + 1 && frame.GetOffset() >= column + columnCount))
                {
                    end = i;
                    break;
                }
            }
        }

        if (end == first + count)
        {
            return;
        }

        // Rotates the moved run into the slot before end: [A(r), B(moved), C(r+1), D(r+2)] becomes
        // [A, C, B, D].
        System.Collections.Generic.List<ShapeFrame> moved = new System.Collections.Generic.List<ShapeFrame>();
        for (int i = first; i < first + count; i++)
        {
            moved.Add(GetShapes()[i]);
        }

        for (int j = first + count; j < end; j++)
        {
            GetShapes()[j - count] = GetShapes()[j];
        }

        for (int k = 0; k < count; k++)
        {
            GetShapes()[end - count + k] = moved[k];
        }
    }

    /// <summary>
    /// Only invisible frames without a container return false, and only those are flowed by
    /// ArrangeLines or counted when skipSpecial is set.
    /// </summary>
    private static bool IsSpecial(ShapeFrame frame)
    {
        if (!frame.GetIsVisible())
        {
            return frame.HasContainer();
        }

        return true;
    }

    /// <summary>
    /// Returns the lowest index from which every frame to the end is at or after (row, column), or
    /// -1 for an empty list or a last frame before it.
    /// </summary>
    private int FindFirstFrom(int row, int column)
    {
        int result = -1;
        for (int i = GetShapes().Count - 1; i >= 0; i--)
        {
            ShapeFrame frame = GetShapes()[i];
            if (frame.GetIndex() < row || (frame.GetIndex() == row && frame.GetOffset() < column))
            {
                break;
            }

            result = i;
        }

        return result;
    }

    /// <summary>
    /// Column widths 100 and 80 with spacing 130 in column 0 give spacing 30 in column 1; the
    /// spacing must end inside an existing column.
    /// </summary>
    private void WrapToColumn(ShapeFrame frame)
    {
        while (frame.GetSpacing() > GetContext().ColumnWidths()[frame.GetOffset()])
        {
            frame.SetSpacing(frame.GetSpacing() - GetContext().ColumnWidths()[frame.GetOffset()]);
            frame.SetOffset(frame.GetOffset() + 1);
        }
    }

    internal System.Collections.Generic.IList<ShapeFrame> GetShapes()
    {
        return shapes;
    }

    internal void SetShapes(System.Collections.Generic.IList<ShapeFrame> value)
    {
        shapes = value;
    }

    internal TableGridLayout GetContext()
    {
        return context;
    }

    internal void SetContext(TableGridLayout value)
    {
        context = value;
    }
}
