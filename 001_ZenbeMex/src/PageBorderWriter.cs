/*
 * Writes the page border attributes for four sides through an OdtWriterVisitor, then writes cell
 * spacing. For each side, WriteSide derives a spacing and a padding in twips from the side's
 * margin, the stored top or bottom distance, and the border's spacing and line width. It then
 * writes the spacing attribute, the border if visible, the padding attribute and the border width.
 * Distances start at int.MinValue, meaning unset, and only the top and bottom sides have distances
 * and fixed flags.
 */
using ZenbeMex;

internal sealed class PageBorderWriter : FormatBase2
{
    internal string TopBorderName;
    internal string BottomBorderName;
    internal string LeftBorderName;
    internal string RightBorderName;
    private PageBorderDistanceFrom distanceFrom;
    private bool isTopFixed;
    private bool isBottomFixed;
    private readonly OdtWriterVisitor visitor;
    private int topDistance = int.MinValue;
    private int bottomDistance = int.MinValue;

    internal PageBorderWriter(OdtWriterVisitor visitor)
    {
        this.visitor = visitor;
    }

    internal void Write()
    {
        WriteSide(StringTable2.Lookup(-2076939414));
        WriteSide(StringTable2.Lookup(-2076799589));
        WriteSide(StringTable2.Lookup(-2076939395));
        WriteSide(StringTable2.Lookup(-2076799633));
        visitor.WriteCellSpacing(GetBorders());
    }

    private void WriteSide(string side)
    {
        int margin = GetMarginByName(side);
        int distance = GetSideDistance(side);
        bool isFixed = (side == StringTable2.Lookup(-2076939414) && IsTopFixed()) || (side == StringTable2.Lookup(-2076799589) && IsBottomFixed());
        int spacing = 0;
        // An unset margin falls back to 1440.
        int padding = margin != int.MinValue ? margin : 1440;
        Border border = GetBorders().GetByName(side);
        if (border != null)
        {
            // The stored distance wins when the side is fixed or the margin does not exceed it.
            // For example, margin 1440 and distance 720 keep the margin, and with spacing 80 and
            // line width 20 the padding becomes 1440 - 100 = 1340.
            bool useDistance = isFixed || !(margin > distance);
            if (useDistance)
            {
                padding = distance;
            }
            spacing = UnitConverter.PointToTwips(border.GetSpacing());
            int lineWidth = UnitConverter.PointToTwips(border.LineWidth);
            // A negative padding is replaced by spacing minus line width; this happens, for
            // instance, when a fixed side uses an unset distance of int.MinValue.
            if (padding < 0)
            {
                padding = spacing - lineWidth;
            }
            else
            {
                padding -= spacing + lineWidth;
                // For the one line style named here, a margin-based padding loses two more line
                // widths.
                if (ValueConverter2.ToLineStyleName(border.LineStyle) == StringTable2.Lookup(-2076907319) && !useDistance)
                {
                    padding -= lineWidth * 2;
                }
            }
            // When distance is measured from the page edge, the two values trade places.
            if (GetDistanceFrom() == PageBorderDistanceFrom.PageEdge)
            {
                int swap = padding;
                padding = spacing;
                spacing = swap;
            }
        }
        else if (isFixed && distance != int.MinValue)
        {
            padding = distance;
        }
        // Spacing is clamped at zero; padding is written even when negative.
        if (spacing < 0)
        {
            spacing = 0;
        }
        AttributeWriter2 attributes = visitor.GetContentWriter();
        attributes.WriteAttribute(string.Format(StringTable2.Lookup(-2076581007), (object)side), visitor.FormatLength(spacing));
        if (BorderSet4.IsVisible(border))
        {
            visitor.WriteBorder(GetBorders(), side);
        }
        attributes.WriteAttribute(string.Format(StringTable2.Lookup(-2076602004), (object)side), visitor.FormatLength(padding));
        visitor.WriteBorderWidth(GetBorders(), side);
    }

    private int GetSideDistance(string side)
    {
        if (side == StringTable2.Lookup(-2076939414))
        {
            return GetTopDistance();
        }
        if (side == StringTable2.Lookup(-2076799589))
        {
            return GetBottomDistance();
        }
        return int.MinValue;
    }

    internal int GetTopDistance()
    {
        return topDistance;
    }

    internal void SetTopDistance(int value)
    {
        topDistance = value;
    }

    internal int GetBottomDistance()
    {
        return bottomDistance;
    }

    internal void SetBottomDistance(int value)
    {
        bottomDistance = value;
    }

    internal PageBorderDistanceFrom GetDistanceFrom()
    {
        return distanceFrom;
    }

    internal void SetDistanceFrom(PageBorderDistanceFrom value)
    {
        distanceFrom = value;
    }

    internal bool IsTopFixed()
    {
        return isTopFixed;
    }

    internal void SetTopFixed(bool value)
    {
        isTopFixed = value;
    }

    internal bool IsBottomFixed()
    {
        return isBottomFixed;
    }

    internal void SetBottomFixed(bool value)
    {
        isBottomFixed = value;
    }
}
