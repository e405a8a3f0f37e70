/*
 * Takes a segment of measured items (boxes, glue and penalties) and drops trailing non-box items
 * for layout. It then sums the box and glue widths so that Align can place the visible items from
 * a start coordinate. Left, center and right alignment shift the items as one block, while justify
 * stretches the glue to fill the available width. ToBlock gathers the visible items' frames into a
 * node translated by the line's length and offset. Bounds cover all items, trimmed ones included.
 */
using System;
using System.Text;

/// <summary>
/// Lays out the items of one line and aligns them
/// </summary>
internal sealed class LineLayout : LineLayoutBase
{
    private bool clipped;
    private double stretchWidth;
    /// <summary>
    /// The full segment, used for bounds and ToString, while visibleItems is the trimmed view used
    /// for widths and placement.
    /// </summary>
    private readonly ListSegment<IMeasure> allItems;
    private ListSegment<IMeasure> visibleItems;
    private double fixedWidth;
    private double length;
    private double offset;
    private readonly Dimensions2 bounds = new Dimensions2();

    public LineLayout(ListSegment<IMeasure> items)
    {
        allItems = items;
        // Trimming must come before Measure, because Measure sums widths over visibleItems.
        TrimTrailing();
        Measure();
    }

    private void Measure()
    {
        stretchWidth = 0d;
        fixedWidth = 0d;
        bounds.ResetToZero();
        for (int i = 0; i < visibleItems.GetLength(); i++)
        {
            IMeasure item = visibleItems.GetAt(i);
            switch (item.Alignment())
            {
                // Penalties add no width. Boxes count as fixed width and glue as stretchable
                // width.
                case ItemKind2.Penalty:
                    break;
                case ItemKind2.Box:
                    fixedWidth += item.BaseWidth();
                    break;
                case ItemKind2.Glue:
                    stretchWidth += item.BaseWidth();
                    break;
                default:
                    throw new ArgumentOutOfRangeException();
            }
        }

        // Bounds grow over allItems rather than only the visible ones, so trimmed trailing items
        // still count.
        for (int i = 0; i < allItems.GetLength(); i++)
        {
            IMeasure item = allItems.GetAt(i);
            bounds.ExpandTo(item.Theme());
        }
    }

    public override string ToString()
    {
        var builder = new StringBuilder();
        for (int i = 0; i < allItems.GetLength(); i++)
        {
            builder.Append(allItems.GetAt(i));
        }
        return builder.ToString();
    }

    public void Align(Alignment2 alignment, double start, double end)
    {
        // The start coordinate is stored as the line's length, which ToBlock uses as the
        // horizontal translation.
        Length(start);
        double available = end - start;
        double natural = stretchWidth + fixedWidth;
        switch (alignment)
        {
            case Alignment2.Left:
                PlaceFrom(0d);
                return;
            case Alignment2.Center:
                // With 100 available and a natural width of 80, the items start at 10. If the
                // natural width is larger than what is available, the start becomes negative.
                PlaceFrom((available - natural) / 2d);
                return;
            case Alignment2.Right:
                PlaceFrom(available - natural);
                return;
            case Alignment2.Justify:
                Justify(available);
                return;
        }
        throw new ArgumentOutOfRangeException("alignment");
    }

    private void Justify(double available)
    {
        // Glue is scaled so that fixed plus stretched widths equal the available width. With 100
        // available, boxes of 70 and glue of 20, the scale is 1.5, so each glue item grows by
        // half.
        double scale = (available - fixedWidth) / stretchWidth;
        double position = 0d;
        for (int i = 0; i < visibleItems.GetLength(); i++)
        {
            IMeasure item = visibleItems.GetAt(i);
            // Margin receives the width used for placement, and the position then advances by the
            // Padding read back from the item.
            item.Margin(item.Alignment() == ItemKind2.Glue ? item.BaseWidth() * scale : item.BaseWidth());
            item.Position(position);
            position += item.Padding();
        }
    }

    /// <summary>
    /// Each item gets its natural width. Positions run on from the given start, each one advanced
    /// by the previous item's Padding.
    /// </summary>
    private void PlaceFrom(double position)
    {
        for (int i = 0; i < visibleItems.GetLength(); i++)
        {
            IMeasure item = visibleItems.GetAt(i);
            item.Position(position);
            item.Margin(item.BaseWidth());
            position += item.Padding();
        }
    }

    public DrawingElement2 ToBlock()
    {
        var block = new CloneableNode();
        for (int i = 0; i < visibleItems.GetLength(); i++)
        {
            IMeasure item = visibleItems.GetAt(i);
            block.Add((DrawingElement2)item.Frame());
        }
        block.SetFormat(new TransformMatrix());
        // Length is the start passed to Align and gives the x translation. Offset, set by callers,
        // gives the y translation.
        block.Format().Translate((float)Length(), (float)Offset());
        return block;
    }

    private void TrimTrailing()
    {
        // Works on a clone of the segment and removes trailing glue and penalties one at a time
        // until a box is last or no items remain.
        visibleItems = allItems.Clone();
        while (GetVisibleItems().HasItems())
        {
            if (visibleItems.Last().Alignment() == ItemKind2.Box)
            {
                break;
            }
            visibleItems.Retreat(1);
        }
    }

    public IRectangle2 Bounds()
    {
        return bounds;
    }

    public bool IsClipped()
    {
        return clipped;
    }

    public void IsClipped(bool value)
    {
        clipped = value;
    }

    public double Offset()
    {
        return offset;
    }

    public void Offset(double value)
    {
        offset = value;
    }

    public double Length()
    {
        return length;
    }

    public void Length(double value)
    {
        length = value;
    }

    public ListSegment<IMeasure> GetVisibleItems()
    {
        return visibleItems;
    }

    internal ListSegment<IMeasure> GetAllItems()
    {
        return allItems;
    }
}
