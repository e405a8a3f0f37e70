/*
 * Places floating shapes and picture bullets in a grid of cells addressed by top and left indexes,
 * using column widths from the metrics object. Items live in one list that every scan treats as
 * sorted by top, then left. Scans walk backward from the end and stop at the first item before the
 * requested cell, so a cell's items must be appended after those of earlier cells. Each item keeps
 * a horizontal spacing within its column and a vertical reserved space, with 0.75 as the gap
 * around items. SetItems and SetMetrics must run before any other method.
 */
using System.Collections.Generic;
using ZenbeMex;
using ZenbeMex.Drawing;

internal sealed class FloatingShapeLayout
{
    private IList<ShapeLayout2> items;
    private LayoutContext9 metrics;

    /// <summary>
    /// Charts that have a fallback shape are laid out as that fallback. Items without a parent node
    /// get their image prepared by the exporter; the others take the shape's width and height as
    /// content size.
    /// </summary>
    internal ShapeLayout2 AddShapeItem(ShapeBase shape, CompositeNode parent, int top, int left, int span, double spacing)
    {
        if (shape.NodeType == NodeType.Shape && ((Shape)shape).HasChart && shape.GetFallbackShape() != null)
            shape = shape.GetFallbackShape();
        ShapeLayout2 item = new ShapeLayout2(shape, top, left);
        item.SetSpacing(0.75 + spacing);
        item.SetParentNode(parent);
        GetItems().Add(item);
        if (!item.HasParentNode())
            ShapeHtmlExporter.PrepareItemImage(item);
        else
            item.SetContentSize(new Dimensions3(shape.Width, shape.Height));
        return item;
    }

    /// <summary>
    /// Bullets are flagged, so ArrangeRowHeight skips them. Their scale is the label font size over
    /// the bullet height: a 12-point font and a 24-point bullet give 0.5.
    /// </summary>
    internal ShapeLayout2 AddParagraphLabelItem(Paragraph paragraph, int top, int left, double spacing, double reservedSpace)
    {
        Shape shape = paragraph.GetListLevelInfo().GetPictureBullet();
        ShapeLayout2 item = new ShapeLayout2(shape, top, left);
        item.SetFlagged(true);
        item.SetSpacing(0.75 + spacing);
        WrapToColumn(item);
        item.SetReservedSpace(0.75 + reservedSpace);
        Font font = paragraph.ListLabel.Font;
        item.SetScale(font.Size / shape.SizeInPoints.Height);
        GetItems().Add(item);
        ShapeHtmlExporter.PrepareItemImage(item);
        return item;
    }

    /// <summary>
    /// Flows the unflagged, parentless items of cell (top, left) from the cell's left edge. A new
    /// line starts when an item would pass the edge of column left + span. The method returns the
    /// height used below offset: with offset 0 and one item 20 high, that is 0.75 + 20 + 0.75 =
    /// 21.5; it is 0 when nothing is placed.
    /// </summary>
    internal double ArrangeRowHeight(int top, int left, int span, double offset, double limit)
    {
        if (double.IsNaN(offset))
            offset = 0;
        int first = FindFirstItem(top, left);
        if (first < 0)
            return 0;
        int column = left;
        double position = GetMetrics().GetWidthBetween(0, column);
        double rowWidth = GetMetrics().GetWidthBetween(0, left + span);
        // A limit short of the cell's right edge is dropped. Otherwise, items crossing the limit
        // are moved back column by column and then set flush against it.
        if (limit < rowWidth)
            limit = -1;
        double lineTop = offset + 0.75;
        bool placed = false;
        double lineHeight = 0;
        for (int index = first; index < GetItems().Count; index++)
        {
            ShapeLayout2 item = GetItems()[index];
            // Only the unbroken run of items at exactly this cell is laid out.
            if (item.GetTop() != top || item.GetLeft() != left)
                break;
            if (!IsExcluded(item))
            {
                position += 0.75;
                if (placed && position + item.GetContentSize().GetWidth() > rowWidth)
                {
                    column = item.GetLeft();
                    position = GetMetrics().GetWidthBetween(0, column) + 0.75;
                    lineTop += lineHeight + 0.75;
                    lineHeight = 0;
                }

                double itemWidth = item.GetContentSize().GetWidth() + 0.75;
                while (column > 0 && limit > 0 && position + itemWidth > limit)
                {
                    column--;
                    position -= GetMetrics().GetWidthBetween(column, column + 1);
                    if (position + itemWidth < limit)
                        position = limit - itemWidth;
                }

                item.SetLeft(column);
                item.SetSpacing(position - GetMetrics().GetWidthBetween(0, column));
                WrapToColumn(item);
                item.SetReservedSpace(lineTop);
                placed = true;
                if (item.GetContentSize().GetHeight() > lineHeight)
                    lineHeight = item.GetContentSize().GetHeight();
                column = item.GetLeft();
                position += item.GetContentSize().GetWidth();
            }
        }

        if (!placed)
            return 0;
        return lineTop + lineHeight + 0.75 - offset;
    }

    /// <summary>
    /// Shifts the row's items in columns left to left + span - 1 by one amount, so that the first
    /// one's reserved space becomes offset + 0.75. For example, if it was 5.75 and offset is 10,
    /// all of them move down by 5.
    /// </summary>
    internal void ShiftRowItems(int top, int left, int span, double offset)
    {
        offset += 0.75;
        int num = FindFirstItem(top, left);
        if (num < 0)
            return;
        double delta = offset - GetItems()[num].GetReservedSpace();
        if (MathUtil.IsZero(delta))
            return;
        while (num < GetItems().Count)
        {
            ShapeLayout2 item = GetItems()[num];
            if (item.GetTop() != top || item.GetLeft() < left || item.GetLeft() >= left + span)
                break;
            item.SetReservedSpace(item.GetReservedSpace() + delta);
            num++;
        }
    }

    internal bool IsLastItemAt(int top, int left)
    {
        int num = GetItems().Count - 1;
        return num >= 0 && GetItems()[num].GetTop() == top && GetItems()[num].GetLeft() == left;
    }

    /// <summary>
    /// Finds the lowest bottom edge among items at exactly (top, left), computed as reserved space
    /// plus scaled height plus 0.75. Reserved 0.75, height 20 and scale 1 give 21.5; the result is
    /// 0 when there are no items.
    /// </summary>
    internal double GetBottomOffset(int top, int left, int span, bool skipExcluded)
    {
        double bottom = 0;
        for (int i = GetItems().Count - 1; i >= 0; i--)
        {
            ShapeLayout2 item = GetItems()[i];
            if (item.GetTop() < top || item.GetTop() == top && item.GetLeft() < left)
                break;
            if (item.GetTop() > top)
                continue;
            if (item.GetTop() == top && item.GetLeft() > left)
                continue;
            if (skipExcluded && IsExcluded(item))
                continue;
            double num = item.GetReservedSpace() + item.GetContentSize().GetHeight() * item.GetScale() + 0.75;
            if (num > bottom)
                bottom = num;
        }

        return bottom;
    }

    /// <summary>
    /// Returns the last item at exactly this cell that has a parent node, or null if there is none.
    /// </summary>
    internal ShapeLayout2 FindLayoutItem(int top, int left)
    {
        for (int i = GetItems().Count - 1; i >= 0; i--)
        {
            ShapeLayout2 item = GetItems()[i];
            if (item.GetTop() < top || item.GetTop() == top && item.GetLeft() < left)
                break;
            if (item.GetTop() > top)
                continue;
            if (item.GetTop() == top && item.GetLeft() > left)
                continue;
            if (item.HasParentNode())
                return item;
        }

        return null;
    }

    /// <summary>
    /// Moves items of row top in columns below left + span to row top + 1, taking amount off their
    /// reserved space. The backward walk stops at the first item with less reserved space than
    /// amount. NaN, or an amount of 1.5 or less, does nothing.
    /// </summary>
    internal void MoveItemsToNextLine(int top, int left, int span, double amount)
    {
        if (double.IsNaN(amount))
            return;
        if (MathUtil.IsAtMost(amount, 1.5))
            return;
        int firstIndex = -1;
        int count = 0;
        for (int num = GetItems().Count - 1; num >= 0; num--)
        {
            ShapeLayout2 item = GetItems()[num];
            if (item.GetTop() < top || item.GetTop() == top && item.GetLeft() < left)
                break;
            if (item.GetTop() == top && item.GetLeft() < left + span)
            {
                if (item.GetReservedSpace() < amount)
                    break;
                firstIndex = num;
                ++count;
                item.SetReservedSpace(item.GetReservedSpace() - amount);
                item.SetTop(item.GetTop() + 1);
            }
        }

        if (count == 0)
            return;
        int endIndex = GetItems().Count;
        for (int n = firstIndex + count; n < GetItems().Count; n++)
        {
            ShapeLayout2 other = GetItems()[n];
            if (other.GetTop() != top + 1 || other.GetLeft() < left || other.GetLeft() >= left + span)
            {
                if (other.GetTop() <= top + 1 && (other.GetTop() != top + 1 || other.GetLeft() < left + span))
                    continue;
                endIndex = n;
                break;
            }
        }

        if (endIndex == firstIndex + count)
            return;
        // Rotates the moved block past the later items that sort before it, keeping the list
        // ordered. For example, with the block at 3 and 4 and endIndex 7, items 5 and 6 go to 3
        // and 4, and the block goes to 5 and 6.
        var list = new List<ShapeLayout2>();
        for (int c = firstIndex; c < firstIndex + count; c++)
            list.Add(GetItems()[c]);
        for (int r = firstIndex + count; r < endIndex; r++)
            GetItems()[r - count] = GetItems()[r];
        for (int m = 0; m < count; m++)
            GetItems()[endIndex - count + m] = list[m];
    }

    private static bool IsExcluded(ShapeLayout2 item)
    {
        return item.IsFlagged() || item.HasParentNode();
    }

    private int FindFirstItem(int top, int left)
    {
        int result = -1;
        for (int n = GetItems().Count - 1; n >= 0; n--)
        {
            ShapeLayout2 item = GetItems()[n];
            if (item.GetTop() < top || item.GetTop() == top && item.GetLeft() < left)
                break;
            result = n;
        }

        return result;
    }

    /// <summary>
    /// Carries excess spacing into the next columns: with widths 50 and 40, spacing 60 in column 0
    /// becomes spacing 10 in column 1.
    /// </summary>
    private void WrapToColumn(ShapeLayout2 item)
    {
        while (item.GetSpacing() > GetMetrics().GetColumnWidths()[item.GetLeft()])
        {
            item.SetSpacing(item.GetSpacing() - GetMetrics().GetColumnWidths()[item.GetLeft()]);
            item.SetLeft(item.GetLeft() + 1);
        }
    }

    internal IList<ShapeLayout2> GetItems() => this.items;

    internal void SetItems(IList<ShapeLayout2> value) => this.items = value;

    internal LayoutContext9 GetMetrics() => this.metrics;

    internal void SetMetrics(LayoutContext9 value) => this.metrics = value;
}
