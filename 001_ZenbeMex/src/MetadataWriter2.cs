/*
 * Writes a spreadsheet styles part in a fixed order: fonts, fills, borders, one cell style format,
 * then a cell format per entry. The font, fill and border steps each collect distinct values from
 * the entries in first-seen order and record each value's index in a dictionary. The cell format
 * step then reads those dictionaries to point each format at its font, fill and border. Because of
 * this, the three collecting steps must run before WriteCellFormats, over the same entries.
 */
using System;
using System.Collections.Generic;

internal static class MetadataWriter2
{
    internal static void WriteMetadata(XlsxSheetWriter sheetWriter, FontEntryList entries)
    {
        // The relation is resolved before the current writer is fetched, and the matching
        // PopWriter call at the end closes it.
        sheetWriter.ResolveRelation(StringTable2.Lookup(-2076417997), StringTable2.Lookup(-2076682383), StringTable2.Lookup(-2077011262));
        ReportWriter writer = sheetWriter.CurrentWriter();
        writer.WriteStyles();
        // Each dictionary maps a distinct component to its position in the list written for it.
        // The dictionaries start empty here, which the fixed Add calls in WriteFills rely on.
        Dictionary<FontKey, int> fontIndexes = new Dictionary<FontKey, int>();
        Dictionary<DefaultsHolder, int> fillIndexes = new Dictionary<DefaultsHolder, int>();
        Dictionary<BorderSet, int> borderIndexes = new Dictionary<BorderSet, int>();
        WriteFonts(sheetWriter, fontIndexes, entries);
        WriteFills(sheetWriter, fillIndexes, entries);
        WriteBorders(sheetWriter, borderIndexes, entries);
        WriteCellStyleFormats(sheetWriter);
        // Runs last, because its dictionary lookups need every component already indexed.
        // Reordering these calls would make those lookups throw KeyNotFoundException.
        WriteCellFormats(sheetWriter, fontIndexes, fillIndexes, borderIndexes, entries);
        writer.EndDocument();
        sheetWriter.PopWriter();
    }

    private static void WriteFonts(XlsxSheetWriter sheetWriter, Dictionary<FontKey, int> indexes, FontEntryList entries)
    {
        ReportWriter writer = sheetWriter.CurrentWriter();
        writer.StartElement(StringTable2.Lookup(-2076404373));
        List<FontKey> list = new List<FontKey>();
        int num = 0;
        // Keeps first-seen order and skips repeats. Example: entries with fonts A, B, A give A=0
        // and B=1, and a count of 2.
        foreach (StyleKey item in entries)
        {
            FontKey key = item.Origin();
            if (!indexes.ContainsKey(key))
            {
                indexes.Add(key, num);
                num++;
                list.Add(key);
            }
        }
        // The count is the number of distinct fonts, not the number of entries.
        writer.WriteIntAttribute(StringTable2.Lookup(-2076872715), list.Count);
        foreach (FontKey font in list)
        {
            sheetWriter.WriteFontStyle(font, StringTable2.Lookup(-2076873786), StringTable2.Lookup(-2076914704));
        }
        writer.EndElement(StringTable2.Lookup(-2076404373));
    }

    private static void WriteFills(XlsxSheetWriter sheetWriter, Dictionary<DefaultsHolder, int> indexes, FontEntryList entries)
    {
        ReportWriter writer = sheetWriter.CurrentWriter();
        writer.StartElement(StringTable2.Lookup(-2076682324));
        List<DefaultsHolder> list = new List<DefaultsHolder>();
        // Two fills always take indexes 0 and 1 before any entry is read. An entry whose fill
        // equals one of them reuses that index. Example: entry fills X, Default, Y give Default=0,
        // Gray125=1, X=2 and Y=3, with a count of 4.
        indexes.Add(DefaultsHolder.Default, 0);
        list.Add(DefaultsHolder.Default);
        indexes.Add(PatternFill.Gray125, 1);
        list.Add(PatternFill.Gray125);
        int num = 2;
        foreach (StyleKey item in entries)
        {
            DefaultsHolder key = item.Scope();
            if (!indexes.ContainsKey(key))
            {
                indexes.Add(key, num);
                num++;
                list.Add(key);
            }
        }
        writer.WriteIntAttribute(StringTable2.Lookup(-2076872715), list.Count);
        foreach (DefaultsHolder fill in list)
        {
            WriteFill(sheetWriter, fill);
        }
        writer.EndElement(StringTable2.Lookup(-2076682324));
    }

    private static void WriteFill(XlsxSheetWriter sheetWriter, DefaultsHolder fill)
    {
        ReportWriter writer = sheetWriter.CurrentWriter();
        writer.StartElement(StringTable2.Lookup(-2076715305));
        // The cast throws InvalidCastException for any collected fill that is not a PatternFill.
        WritePatternFill(sheetWriter, (PatternFill)fill);
        writer.EndElement(StringTable2.Lookup(-2076715305));
    }

    private static void WritePatternFill(XlsxSheetWriter sheetWriter, PatternFill fill)
    {
        ReportWriter writer = sheetWriter.CurrentWriter();
        writer.StartElement(StringTable2.Lookup(-2076682280));
        writer.WriteTextAttribute(StringTable2.Lookup(-2076682290), MessageLookup.GetMessage(fill.GetPatternType()));
        ColorValue2 foregroundColor = fill.GetForegroundColor();
        // A color element is written only when the color is neither null nor None. The same rule
        // applies to the background below.
        if (foregroundColor != null && foregroundColor != ColorValue2.None)
        {
            sheetWriter.WriteColorElement(foregroundColor, StringTable2.Lookup(-2076682244));
        }
        ColorValue2 backgroundColor = fill.GetBackgroundColor();
        if (backgroundColor != null && backgroundColor != ColorValue2.None)
        {
            sheetWriter.WriteColorElement(backgroundColor, StringTable2.Lookup(-2076682258));
        }
        writer.EndElement(StringTable2.Lookup(-2076682280));
    }

    private static void WriteBorders(XlsxSheetWriter sheetWriter, Dictionary<BorderSet, int> indexes, FontEntryList entries)
    {
        ReportWriter writer = sheetWriter.CurrentWriter();
        writer.StartElement(StringTable2.Lookup(-2076682728));
        List<BorderSet> list = new List<BorderSet>();
        int num = 0;
        foreach (StyleKey item in entries)
        {
            // Borders are collected the same way as fonts: first-seen order, starting at 0, with
            // no fixed entries.
            BorderSet key = item.Mode();
            if (!indexes.ContainsKey(key))
            {
                indexes.Add(key, num);
                num++;
                list.Add(key);
            }
        }
        writer.WriteIntAttribute(StringTable2.Lookup(-2076872715), list.Count);
        foreach (BorderSet border in list)
        {
            WriteBorder(sheetWriter, border);
        }
        writer.EndElement(StringTable2.Lookup(-2076682728));
    }

    private static void WriteBorder(XlsxSheetWriter sheetWriter, BorderSet border)
    {
        ReportWriter writer = sheetWriter.CurrentWriter();
        writer.StartElement(StringTable2.Lookup(-2076936698));
        writer.WriteBoolIfTrue(StringTable2.Lookup(-2076682742), border.HasDiagonalUp());
        writer.WriteBoolIfTrue(StringTable2.Lookup(-2076682695), border.HasDiagonalDown());
        // A border whose IsSet is false gets one extra attribute with a fixed value.
        if (!border.IsSet())
        {
            writer.WriteTextAttribute(StringTable2.Lookup(-2076997581), StringTable2.Lookup(-2076847721));
        }
        // The seven sides are always written, in the order Left, Right, Top, Bottom, Diagonal,
        // Vertical, Horizontal. A side with no style and no color still gets an empty element.
        WriteBorderSide(sheetWriter, StringTable2.Lookup(-2077014167), border.Left());
        WriteBorderSide(sheetWriter, StringTable2.Lookup(-2076934422), border.Right());
        WriteBorderSide(sheetWriter, StringTable2.Lookup(-2076939414), border.Top());
        WriteBorderSide(sheetWriter, StringTable2.Lookup(-2076799589), border.Bottom());
        WriteBorderSide(sheetWriter, StringTable2.Lookup(-2076682706), border.Diagonal());
        WriteBorderSide(sheetWriter, StringTable2.Lookup(-2076309165), border.Vertical());
        WriteBorderSide(sheetWriter, StringTable2.Lookup(-2076665980), border.Horizontal());
        writer.EndElement(StringTable2.Lookup(-2076936698));
    }

    private static void WriteBorderSide(XlsxSheetWriter sheetWriter, string name, CompositeKey side)
    {
        ReportWriter writer = sheetWriter.CurrentWriter();
        writer.StartElement(name);
        // The style attribute is left out for BorderLineStyle.None, and the color element is left
        // out when the color is null or IsDefault.
        if (side.GetStyle() != BorderLineStyle.None)
        {
            writer.WriteTextAttribute(StringTable2.Lookup(-2076937115), MessageLookup.GetMessage(side.GetStyle()));
        }
        if (side.GetColor() != null && !side.GetColor().IsDefault())
        {
            sheetWriter.WriteColorElement(side.GetColor(), StringTable2.Lookup(-2076904382));
        }
        writer.EndElement(name);
    }

    private static void WriteCellStyleFormats(XlsxSheetWriter sheetWriter)
    {
        ReportWriter writer = sheetWriter.CurrentWriter();
        writer.StartElement(StringTable2.Lookup(-2076682657));
        // Writes exactly one cell style format. Its count is a fixed string, not a computed value,
        // and all four of its attributes get the same constant.
        writer.WriteAttributeString(StringTable2.Lookup(-2076872715), StringTable2.Lookup(-2076898735));
        writer.WriteEmptyElement(StringTable2.Lookup(-2076682676), new object[] { StringTable2.Lookup(-2076682629), StringTable2.Lookup(-2076847721), StringTable2.Lookup(-2076682636), StringTable2.Lookup(-2076847721), StringTable2.Lookup(-2076682649), StringTable2.Lookup(-2076847721), StringTable2.Lookup(-2076682606), StringTable2.Lookup(-2076847721) });
        writer.EndElement(StringTable2.Lookup(-2076682657));
    }

    private static void WriteCellFormats(XlsxSheetWriter sheetWriter, Dictionary<FontKey, int> fontIndexes, Dictionary<DefaultsHolder, int> fillIndexes, Dictionary<BorderSet, int> borderIndexes, FontEntryList entries)
    {
        ReportWriter writer = sheetWriter.CurrentWriter();
        writer.StartElement(StringTable2.Lookup(-2076682621));
        // The count here is the full entry count, not a distinct count. One format is written per
        // entry in entry order, so a format's position equals its entry's position in the list.
        writer.WriteIntAttribute(StringTable2.Lookup(-2076872715), entries.GetCount());
        foreach (StyleKey item in entries)
        {
            WriteCellFormat(sheetWriter, item, fontIndexes, fillIndexes, borderIndexes);
        }
        writer.EndElement(StringTable2.Lookup(-2076682621));
    }

    private static void WriteCellFormat(XlsxSheetWriter sheetWriter, StyleKey entry, Dictionary<FontKey, int> fontIndexes, Dictionary<DefaultsHolder, int> fillIndexes, Dictionary<BorderSet, int> borderIndexes)
    {
        ReportWriter writer = sheetWriter.CurrentWriter();
        writer.StartElement(StringTable2.Lookup(-2076682676));
        // An entry's tag is used only when StringHelper accepts it; otherwise the fixed constant
        // is written.
        writer.WriteTextAttribute(StringTable2.Lookup(-2076682629), StringHelper.IsValid(entry.Tag()) ? entry.Tag() : StringTable2.Lookup(-2076847721));
        // These indexers succeed only because the same entries were indexed by WriteFonts,
        // WriteFills and WriteBorders.
        writer.WriteIntAttribute(StringTable2.Lookup(-2076682636), fontIndexes[entry.Origin()]);
        writer.WriteIntAttribute(StringTable2.Lookup(-2076682649), fillIndexes[entry.Scope()]);
        writer.WriteIntAttribute(StringTable2.Lookup(-2076682606), borderIndexes[entry.Mode()]);
        writer.WriteTextAttribute(StringTable2.Lookup(-2076682563), StringTable2.Lookup(-2076847721));
        // The alignment child is left out when the format is null or equals CellAlignment.Default.
        if (entry.Format() != null && !entry.Format().Equals(CellAlignment.Default))
        {
            WriteAlignment(writer, entry.Format());
        }
        writer.EndElement(StringTable2.Lookup(-2076682676));
    }

    private static void WriteAlignment(ReportWriter writer, CellAlignment alignment)
    {
        // The arguments alternate attribute name and value. Indent is passed as null unless it is
        // positive, and reading order as null for ContextDependent.
        writer.WriteEmptyElement(StringTable2.Lookup(-2076276158), new object[] { StringTable2.Lookup(-2076665980), MessageLookup.GetMessage(alignment.GetHorizontal()), StringTable2.Lookup(-2076309165), MessageLookup.GetMessage(alignment.GetVertical()), StringTable2.Lookup(-2076315446), alignment.GetWrapText() ? StringTable2.Lookup(-2076898735) : StringTable2.Lookup(-2076847721), StringTable2.Lookup(-2076987124), (alignment.GetIndent() > 0) ? ((object)alignment.GetIndent()) : null, StringTable2.Lookup(-2076682582), GetReadingOrder(alignment.GetReadingOrder()) });
    }

    /// <summary>
    /// Maps ContextDependent to null and gives LeftToRight and RightToLeft one constant each. Any
    /// other value throws ArgumentOutOfRangeException.
    /// </summary>
    private static object GetReadingOrder(TextDirection2 direction)
    {
        TextDirection2 value = direction;
        if (value == TextDirection2.ContextDependent)
        {
            return null;
        }
        if (value != TextDirection2.LeftToRight)
        {
            if (value == TextDirection2.RightToLeft)
            {
                return StringTable2.Lookup(-2076934533);
            }
            throw new System.ArgumentOutOfRangeException(StringTable2.Lookup(-2076682529), (object)direction, null);
        }
        return StringTable2.Lookup(-2076898735);
    }
}
