/*
 * Copies attribute and child-element settings from the reader's current element onto the property
 * set of a link target. Each attribute's local name is matched against a fixed list of names, and
 * its text is converted to the type its property key expects; unknown attributes raise a warning
 * rather than failing. The reader is then moved back to the element so its children can be walked.
 * There, one child supplies text through ReadSwitchText, and the others are reported or skipped.
 * The reader comes from the shared context, so both methods advance the same position.
 */
using ZenbeMex;

/// <summary>
/// Reads option elements and stores their values as properties of a link target.
/// </summary>
internal static class FieldSwitchMapper
{
    /// <summary>
    /// The caller must have the reader positioned on the element itself. Attributes are consumed
    /// first and child elements second, and the second pass depends on the first leaving the reader
    /// where MoveToElement can return it to the element.
    /// </summary>
    internal static void ApplyFieldSwitches(DocumentContext9 context, LinkTarget2 target)
    {
        // Held locally for the attribute pass. ReadSwitchText fetches the same reader from the
        // context again instead of taking it as a parameter.
        PathDataStream reader = context.GetReader();
        // Declared outside both loops and reused by the attribute pass and the child pass, so it
        // holds the latest local name read.
        string name;
        // Nothing in the body advances the reader. Each call to HasAttributes is therefore what
        // steps to the next attribute and eventually ends the loop; with no attributes the body
        // never runs.
        while (reader.HasAttributes())
        {
            // The name is read once per attribute and compared against the branches in order, so
            // only the first matching branch applies.
            name = reader.GetLocalName();
            // Each branch maps one attribute name to one PropertyKey2 and converts by kind. Flags
            // use ValueBool, numbers use ValueDouble or ValueInt, and strings keep the raw text.
            // Lengths and percentages go through ParseMeasure or ParseRawPercent and then
            // UnitConverter.ToPoints. Enumerated and value settings use a ChartValueParser or
            // MathUtils.ParseValue call. Two different names both write Number14, one as a double
            // and one as a converted percentage, so whichever is read later is set last. Two names
            // only record a MajorFormattingLoss warning, and any other name produces a warning
            // carrying the unrecognised local name.
            if (name == StringTable2.Lookup(-2076306831))
                target.GetProperties().SetValue(PropertyKey2.Measure, UnitConverter.ToPoints(FormatHelper3.ParseMeasure(reader.GetValue())));
            else if (name == StringTable2.Lookup(-2076306734))
                target.GetProperties().SetValue(PropertyKey2.Flag1, reader.ValueBool());
            else if (name == StringTable2.Lookup(-2076306086))
                target.GetProperties().SetValue(PropertyKey2.Flag2, reader.ValueBool());
            else if (name == StringTable2.Lookup(-2076306070))
                target.GetProperties().SetValue(PropertyKey2.AxisPosition, ChartValueParser.ParseAxisPosition(reader.GetValue()));
            else if (name == StringTable2.Lookup(-2076306746))
                target.GetProperties().SetValue(PropertyKey2.AxisBound, ChartValueParser.ParseAxisBound(reader.GetValue()));
            else if (name == StringTable2.Lookup(-2076306842))
                target.GetProperties().SetValue(PropertyKey2.Flag5, reader.ValueBool());
            else if (name == StringTable2.Lookup(-2076305986))
                target.GetProperties().SetValue(PropertyKey2.ErrorBarType, ChartValueParser.ParseErrorBarType(reader.GetValue()));
            else if (name == StringTable2.Lookup(-2076306010))
                target.GetProperties().SetValue(PropertyKey2.Flag7, reader.ValueBool());
            else if (name == StringTable2.Lookup(-2076306210))
                target.GetProperties().SetValue(PropertyKey2.Flag8, reader.ValueBool());
            else if (name == StringTable2.Lookup(-2076306198))
                target.GetProperties().SetValue(PropertyKey2.Flag10, reader.ValueBool());
            else if (name == StringTable2.Lookup(-2076306710))
                target.GetProperties().SetValue(PropertyKey2.Flag11, reader.ValueBool());
            else if (name == StringTable2.Lookup(-2076306201))
                target.GetProperties().SetValue(PropertyKey2.ErrorAmount, ChartValueParser.ParseErrorAmount(reader.GetValue()));
            else if (name == StringTable2.Lookup(-2076305589))
                target.GetProperties().SetValue(PropertyKey2.Flag13, reader.ValueBool());
            else if (name == StringTable2.Lookup(-2076305970))
                target.GetProperties().SetValue(PropertyKey2.Number14, reader.ValueDouble());
            else if (name == StringTable2.Lookup(-2076305930))
                target.GetProperties().SetValue(PropertyKey2.String15, reader.GetValue());
            else if (name == StringTable2.Lookup(-2076303788))
                target.GetProperties().SetValue(PropertyKey2.Number16, reader.ValueDouble());
            else if (name == StringTable2.Lookup(-2076305473))
                target.GetProperties().SetValue(PropertyKey2.Number14, UnitConverter.ToPoints(FormatHelper3.ParseRawPercent(reader.GetValue())));
            else if (name == StringTable2.Lookup(-2076305545))
                target.GetProperties().SetValue(PropertyKey2.Flag18, reader.ValueBool());
            else if (name == StringTable2.Lookup(-2076306402))
                target.GetProperties().SetValue(PropertyKey2.Number19, reader.ValueDouble());
            else if (name == StringTable2.Lookup(-2076306426))
                target.GetProperties().SetValue(PropertyKey2.String20, reader.GetValue());
            else if (name == StringTable2.Lookup(-2076306102))
                target.GetProperties().SetValue(PropertyKey2.Integer21, reader.ValueInt());
            else if (name == StringTable2.Lookup(-2076306032))
                target.GetProperties().SetValue(PropertyKey2.Flag22, reader.ValueBool());
            else if (name == StringTable2.Lookup(-2076306054))
                target.GetProperties().SetValue(PropertyKey2.Percent, UnitConverter.ToPoints(FormatHelper3.ParseRawPercent(reader.GetValue())));
            else if (name == StringTable2.Lookup(-2076305463))
                target.GetProperties().SetValue(PropertyKey2.Flag24, reader.ValueBool());
            else if (name == StringTable2.Lookup(-2076306146))
                target.GetProperties().SetValue(PropertyKey2.SplineType, ChartValueParser.ParseSplineType(reader.GetValue()));
            else if (name == StringTable2.Lookup(-2076305654))
                target.GetProperties().SetValue(PropertyKey2.Number26, reader.ValueDouble());
            else if (name == StringTable2.Lookup(-2076305418))
                target.GetProperties().SetValue(PropertyKey2.Integer27, reader.ValueInt());
            else if (name == StringTable2.Lookup(-2076305517))
                target.GetProperties().SetValue(PropertyKey2.Flag28, reader.ValueBool());
            else if (name == StringTable2.Lookup(-2076306346))
                target.GetProperties().SetValue(PropertyKey2.BarLayout, ChartValueParser.ParseBarLayout(reader.GetValue()));
            else if (name == StringTable2.Lookup(-2076305603))
                target.GetProperties().SetValue(PropertyKey2.LabelPosition, ChartValueParser.ParseLabelPosition(reader.GetValue()));
            else if (name == StringTable2.Lookup(-2076305819))
                target.GetProperties().SetValue(PropertyKey2.SecondaryLabelPosition, ChartValueParser.ParseLabelPosition(reader.GetValue()));
            else if (name == StringTable2.Lookup(-2076272404))
                target.GetProperties().SetValue(PropertyKey2.Flag32, reader.ValueBool());
            else if (name == StringTable2.Lookup(-2076305785))
                target.GetProperties().SetValue(PropertyKey2.Flag33, reader.ValueBool());
            else if (name == StringTable2.Lookup(-2076307075))
                target.GetProperties().SetValue(PropertyKey2.Flag34, reader.ValueBool());
            else if (name == StringTable2.Lookup(-2076305669))
                target.GetProperties().SetValue(PropertyKey2.Number35, reader.ValueDouble());
            else if (name == StringTable2.Lookup(-2076304051))
                target.GetProperties().SetValue(PropertyKey2.Flag36, reader.ValueBool());
            else if (name == StringTable2.Lookup(-2076305675))
                target.GetProperties().SetValue(PropertyKey2.Number37, reader.ValueDouble());
            else if (name == StringTable2.Lookup(-2076354828))
                target.GetProperties().SetValue(PropertyKey2.Number38, reader.ValueDouble());
            else if (name == StringTable2.Lookup(-2076326598))
                target.GetProperties().SetValue(PropertyKey2.Integer39, reader.ValueInt());
            else if (name == StringTable2.Lookup(-2076323457))
                target.GetProperties().SetValue(PropertyKey2.Flag41, reader.ValueBool());
            else if (name == StringTable2.Lookup(-2076305689))
                target.GetProperties().SetValue(PropertyKey2.Integer40, reader.ValueInt());
            else if (name == StringTable2.Lookup(-2076306240))
                target.GetProperties().SetValue(PropertyKey2.TrendlineType, ChartValueParser.ParseTrendlineType(reader.GetValue()));
            else if (name == StringTable2.Lookup(-2076306306))
                target.GetProperties().SetValue(PropertyKey2.Flag43, reader.ValueBool());
            else if (name == StringTable2.Lookup(-2076306330))
                target.GetProperties().SetValue(PropertyKey2.Flag44, reader.ValueBool());
            else if (name == StringTable2.Lookup(-2076309226))
                target.GetProperties().SetValue(PropertyKey2.Flag45, reader.ValueBool());
            else if (name == StringTable2.Lookup(-2076306174))
                target.GetProperties().SetValue(PropertyKey2.RowOrColumn, ChartValueParser.ParseRowOrColumn(reader.GetValue()));
            else if (name == StringTable2.Lookup(-2076309243))
                target.GetProperties().SetValue(PropertyKey2.ShapeType, ChartValueParser.ParseShapeType(reader.GetValue()));
            else if (name == StringTable2.Lookup(-2076305504))
                target.GetProperties().SetValue(PropertyKey2.Flag47, reader.ValueBool());
            else if (name == StringTable2.Lookup(-2076306805))
                target.GetProperties().SetValue(PropertyKey2.Integer49, reader.ValueInt());
            else if (name == StringTable2.Lookup(-2076306290))
                target.GetProperties().SetValue(PropertyKey2.Integer50, reader.ValueInt());
            else if (name == StringTable2.Lookup(-2076320084))
                target.GetProperties().SetValue(PropertyKey2.Flag51, reader.ValueBool());
            else if (name == StringTable2.Lookup(-2076306122))
                target.GetProperties().SetValue(PropertyKey2.Value52, MathUtils.ParseValue(reader.GetValue()));
            else if (name == StringTable2.Lookup(-2076305753))
                target.GetProperties().SetValue(PropertyKey2.MarkerSymbol, ChartValueParser.ParseMarkerSymbol(reader.GetValue()));
            else if (name == StringTable2.Lookup(-2076305707))
                target.GetProperties().SetValue(PropertyKey2.FillType, ChartValueParser.ParseFillType(reader.GetValue()));
            else if (name == StringTable2.Lookup(-2076306760))
                target.GetProperties().SetValue(PropertyKey2.Value55, MathUtils.ParseValue(reader.GetValue()));
            else if (name == StringTable2.Lookup(-2076306771))
                target.GetProperties().SetValue(PropertyKey2.Flag56, reader.ValueBool());
            else if (name == StringTable2.Lookup(-2076306386))
                target.GetProperties().SetValue(PropertyKey2.Flag57, reader.ValueBool());
            else if (name == StringTable2.Lookup(-2076309196))
                target.GetProperties().SetValue(PropertyKey2.TickLabelAlignment, ChartValueParser.ParseTickLabelAlignment(reader.GetValue()));
            else if (name == StringTable2.Lookup(-2076305903))
                target.GetProperties().SetValue(PropertyKey2.Flag58, reader.ValueBool());
            else if (name == StringTable2.Lookup(-2076305860))
                target.GetProperties().SetValue(PropertyKey2.Flag59, reader.ValueBool());
            else if (name == StringTable2.Lookup(-2076305825))
                target.GetProperties().SetValue(PropertyKey2.Flag60, reader.ValueBool());
            else if (name == StringTable2.Lookup(-2076305798))
                target.GetProperties().SetValue(PropertyKey2.Flag61, reader.ValueBool());
            else if (name == StringTable2.Lookup(-2076306250))
                target.GetProperties().SetValue(PropertyKey2.DisplayBlanksMode, ChartValueParser.ParseDisplayBlanksMode(reader.GetValue()));
            else if (name == StringTable2.Lookup(-2076309165))
                target.GetProperties().SetValue(PropertyKey2.Flag64, reader.ValueBool());
            else if (name == StringTable2.Lookup(-2076434265))
                target.GetProperties().SetValue(PropertyKey2.Flag65, reader.ValueBool());
            else if (name == StringTable2.Lookup(-2076305632))
                target.GetProperties().SetValue(PropertyKey2.Measure66, UnitConverter.ToPoints(FormatHelper3.ParseMeasure(reader.GetValue())));
            else if (name == StringTable2.Lookup(-2076940242) || name == StringTable2.Lookup(-2076258241))
                context.Warn(WarningType.MajorFormattingLoss, false, StringTable2.Lookup(-2076309172));
            else
                context.Warn(StringTable2.Lookup(-2076309172), reader.GetLocalName());
        }

        // The attribute loop may leave the reader on an attribute. MoveToElement returns it to the
        // owning element so that ReadUntilElement walks that element's children.
        reader.MoveToElement();
        // Each pass stops on the next child element until the end of the element named by this
        // lookup. Unrecognised children are passed over with SkipToEnd so their contents are not
        // taken for children of this element.
        while (reader.ReadUntilElement(StringTable2.Lookup(-2076309087)))
        {
            // Read once per child so the comparisons below all see the same name.
            name = reader.GetLocalName();
            // This child's name is the one ReadSwitchText reads until. That method therefore
            // consumes this child and returns its text, which becomes the Text property.
            if (name == StringTable2.Lookup(-2076309137))
                target.GetProperties().SetValue(PropertyKey2.Text, ReadSwitchText(context));
            else if (name == StringTable2.Lookup(-2076309103))
                context.Warn(WarningType.DataLoss, true, StringTable2.Lookup(-2076309114));
            else
                reader.SkipToEnd();
        }
    }

    /// <summary>
    /// Walks the current child's own children and returns the text of the last one with the matched
    /// name. When none appears, it returns the table's starting string.
    /// </summary>
    private static string ReadSwitchText(DocumentContext9 context)
    {
        string text = StringTable2.Lookup(-2076895500);
        // Stops at the end of the element the caller is on, so the caller's loop resumes with that
        // element's next sibling.
        while (context.GetReader().ReadUntilElement(StringTable2.Lookup(-2076309137)))
        {
            // Each match overwrites text, so with two matching children the second one's text is
            // returned. Any other child is skipped whole.
            if (context.GetReader().GetLocalName() == StringTable2.Lookup(-2076887490))
                text = context.GetReader().ReadText();
            else
                context.GetReader().SkipToEnd();
        }
        return text;
    }
}
