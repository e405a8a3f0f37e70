/*
 * Writes size pairs and margin sets as elements whose attributes are formatted with the invariant
 * culture.
 */
using System;

internal static class ReportWriter4
{
    internal static void WriteSizeValues(CoordinatePair d, ElementWriter4 e)
    {
        e.WriteElement(StringTable.Get(1247585805), new object[]{StringTable.Get(1247031777), d.GetFirst().ToInvariantString(), StringTable.Get(1247022065), d.GetSecond().ToInvariantString()});
    }

    internal static void WriteMarginSet(PageMargins d, String e, String x, Boolean y, ElementWriter4 @as, Boolean by)
    {
        // Nothing is written for empty margins unless y forces an empty element. The element name
        // is formatted from e and x.
        if (d.IsEmpty() && !y)
        {
            return;
        }
        String @do = String.Format(StringTable.Get(1247188995), e, x);
        @as.WriteStartElement(@do);
        // Non-empty sets write the right, top, bottom and left margins, in that order.
        if (!d.IsEmpty())
        {
            WriteMargin(e, StringTable.Get(1247024209), d.GetRight(), @as, by);
            WriteMargin(e, StringTable.Get(1247024145), d.GetTop(), @as, by);
            WriteMargin(e, StringTable.Get(1247024161), d.GetBottom(), @as, by);
            WriteMargin(e, StringTable.Get(1247037710), d.GetLeft(), @as, by);
        }
        @as.WriteEndElement(@do);
    }

    private static void WriteMargin(String d, String e, Double x, ElementWriter4 y, Boolean @as)
    {
        // A margin that rounds to 0 after AngleConverter.ToUnits is left out, so a zero margin
        // adds no attribute.
        if (MathUtil.RoundToInt(AngleConverter.ToUnits(x)) != 0)
        {
            y.WriteAttribute(ErrorMessages3.FormatMessage(d, e), AngleConverter.FormatUnits(x, @as));
        }
    }
}
